/*
 * Asks, once the server uptime limit is reached, whether to restart, and answers through the
 * restartServer flag on the MainWindow passed to the constructor. A WinForms timer ticking every
 * 1000 ms counts counter down from 30, updating the Restart button text and, on reaching zero,
 * setting the flag to true before closing. Clicking Restart sets the flag true immediately;
 * clicking Stop sets it false and resets main's percent label and progress bar. Load plays the
 * configured notification sound, and FormClosing, reached by every path that closes the form,
 * silences it and halts the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DLNA_Server
{
    public class AskServerRestart_2 : Form
    {
        MainWindow main;
        System.Media.SoundPlayer player;
        bool isPlaying;
        string sound = Properties.Settings.Default.NotificationSound;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Counts the ticks remaining; with the 1000 ms interval, 30 ticks take about 30 seconds
        /// before the automatic restart.
        /// </summary>
        private int counter = 30;

        private System.ComponentModel.IContainer components = null;
        private Button btnStop;
        private Button btnRestart;
        private Label labelStatusDescription;
        private PictureBox pictureBox1;

        public AskServerRestart_2(MainWindow m)
        {
            InitializeComponent();
            main = m;
            TopMost = main.TopMost;
            timer.Interval = 1000;
            timer.Enabled = true;
            timer.Tick += new EventHandler(Timer_Tick);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            counter--;
            btnRestart.Text = "Restart (" + counter + "s)";
            // This branch closes the dialog without setting main.restartServer.
            if(!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                Close();
            }
            if (counter == 0)
            {
                main.restartServer = true;
                Close();
            }
        }

        private void PlaySound(string sound)
        {
            switch (sound)
            {
                case "Bell":
                    player = new System.Media.SoundPlayer(Sounds.Bell);
                    break;

                case "Bike horn":
                    player = new System.Media.SoundPlayer(Sounds.BikeHorn);
                    break;

                case "Cat meow":
                    player = new System.Media.SoundPlayer(Sounds.CatMeow);
                    break;

                case "Glass":
                    player = new System.Media.SoundPlayer(Sounds.Glass);
                    break;

                case "Morse code":
                    player = new System.Media.SoundPlayer(Sounds.MorseCode);
                    break;

                case "Ta da":
                    player = new System.Media.SoundPlayer(Sounds.TaDa);
                    break;
            }

            player.Play();
            player.Stream.Position = 0;
            // isPlaying guards every Stop call below; it is true only when the selected sound
            // stream has a nonzero length.
            isPlaying = player.Stream.Length > 0;
        }

        private void AskServerRestart_2_Load(object sender, EventArgs e)
        {
            Icon = Properties.Resources.icon;

            // A setting of "null" skips PlaySound, leaving isPlaying false and player unset.
            if (Properties.Settings.Default.NotificationSound != "null")
            {
                PlaySound(sound);
            }
        }

        private void AskServerRestart_2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isPlaying)
                player.Stop();

            timer.Enabled = false;
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            timer.Enabled = false;
            main.restartServer = true;

            if (isPlaying)
                player.Stop();

            Close();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            timer.Enabled = false;
            // Stop resets main's progress to 0% alongside clearing the flag.
            main.restartServer = false;
            main.labelPercent.Text = "0% completed";
            main.progressBar.Value = 0;
            
            if (isPlaying)
                player.Stop();

            Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskServerRestart_2));
            this.btnStop = new Button();
            this.btnRestart = new Button();
            this.labelStatusDescription = new Label();
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            // btnStop
            this.btnStop.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnStop.Location = new Point(230, 76);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(87, 27);
            this.btnStop.TabIndex = 8;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new EventHandler(this.btnStop_Click);

            // btnRestart
            this.btnRestart.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRestart.Location = new Point(124, 76);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new Size(100, 27);
            this.btnRestart.TabIndex = 6;
            this.btnRestart.Text = "Restart (30s)";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new EventHandler(this.btnRestart_Click);

            // labelStatusDescription
            this.labelStatusDescription.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelStatusDescription.Location = new Point(46, 13);
            this.labelStatusDescription.Name = "labelStatusDescription";
            this.labelStatusDescription.Size = new Size(272, 51);
            this.labelStatusDescription.TabIndex = 4;
            this.labelStatusDescription.Text = "The server uptime limit has been reached.\r\nWhat do you want to do?";

            // pictureBox1
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;

            // AskServerRestart_2
            this.AcceptButton = this.btnRestart;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(329, 115);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.labelStatusDescription);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AskServerRestart_2";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Server uptime";
            this.FormClosing += new FormClosingEventHandler(this.AskServerRestart_2_FormClosing);
            this.Load += new EventHandler(this.AskServerRestart_2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
