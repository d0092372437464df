/*
 * Hosts the server in a small fixed-size window: loading the form starts the server, and a
 * one-second timer counts uptime and shows it as a percentage of UptimeLimit, which is given in
 * minutes. When the count reaches the limit, the timer is halted and a modal AskServerRestart_2
 * prompt reports its answer back through restartServer. The server is then stopped and either
 * started again from zero or left stopped. StartServer resets uptime, progress and status
 * together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DLNA_Server
{
    /// <summary>
    /// Runs the DLNA server and shows its uptime against the UptimeLimit setting; at the limit it
    /// asks whether to restart or stop the server.
    /// </summary>
    public class MainWindow : Form
    {
        /// <summary>
        /// The restart prompt's answer: true restarts the server, false stops it.
        /// </summary>
        public bool restartServer;
        internal DlnaServer server = new DlnaServer();
        /// <summary>
        /// Seconds the server has run since it was last started.
        /// </summary>
        internal int uptime;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer;
        internal Label labelStatus;
        public ProgressBar progressBar;
        public Label labelPercent;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used both at load and after a restart answer; it re-enables the timer that Timer_Tick
        /// turns off at the limit.
        /// </summary>
        private void StartServer()
        {
            server.Start();
            uptime = 0;
            progressBar.Value = 0;
            labelPercent.Text = "0% completed";
            labelStatus.Text = "Server running";
            labelStatus.ForeColor = AppColors.Green;
            timer.Enabled = true;
        }

        /// <summary>
        /// One tick per second. At the limit the count stops until the prompt has been answered.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            uptime++;
            int limit = Properties.Settings.Default.UptimeLimit * 60;
            // Integer percentage, truncated and capped at 100. With UptimeLimit 60 the limit is
            // 3600 seconds, so uptime 1800 gives 50 and uptime 35 gives 0.
            int percent = Math.Min(uptime * 100 / limit, 100);
            progressBar.Value = percent;
            labelPercent.Text = percent + "% completed";

            if (uptime >= limit)
            {
                // Stopped before the modal prompt, whose message loop would otherwise keep
                // delivering ticks into this handler.
                timer.Enabled = false;
                // Cleared so it holds only this prompt's answer; stopping is the outcome unless
                // the prompt sets it.
                restartServer = false;
                labelStatus.Text = "Server uptime limit reached";
                labelStatus.ForeColor = AppColors.Yellow;

                using (AskServerRestart_2 ask = new AskServerRestart_2(this))
                {
                    ask.ShowDialog(this);
                }

                // Stopped for both answers; a restart then goes through StartServer, which starts
                // it again and resets the count.
                server.Stop();
                if (restartServer)
                {
                    StartServer();
                }
                else
                {
                    labelStatus.Text = "Server stopped";
                    labelStatus.ForeColor = AppColors.Red;
                }
            }
        }

        private void MainWindow_Load(object sender, EventArgs e)
        {
            StartServer();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.labelStatus = new Label();
            this.progressBar = new ProgressBar();
            this.labelPercent = new Label();
            this.SuspendLayout();

            // timer
            this.timer.Interval = 1000;
            this.timer.Tick += new EventHandler(this.Timer_Tick);

            // labelStatus
            this.labelStatus.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new Point(12, 12);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(305, 20);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "Server stopped";

            // progressBar
            this.progressBar.Location = new Point(12, 38);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(305, 23);
            this.progressBar.TabIndex = 1;

            // labelPercent
            this.labelPercent.Location = new Point(12, 68);
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.Size = new Size(305, 20);
            this.labelPercent.TabIndex = 2;
            this.labelPercent.Text = "0% completed";

            // MainWindow
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(329, 100);
            this.Controls.Add(this.labelPercent);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelStatus);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DLNA Server";
            this.Load += new EventHandler(this.MainWindow_Load);
            this.ResumeLayout(false);
        }
    }
}
