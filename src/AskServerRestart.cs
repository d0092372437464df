/*
 * Shows a dialog that counts down 30 seconds and records on the owning MainWindow whether the
 * server should restart, through its restartServer flag. The constructor starts a one-second
 * WinForms timer; each tick decrements counter, relabels the Restart button, and at zero sets the
 * flag to true and closes. The Restart button sets the flag true at once, Stop sets it false and
 * zeroes main's progress display, and a lost network closes the form without touching the flag.
 * Every close path runs FormClosing, which stops the timer and any notification sound started on
 * Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DLNA_Server
{
    public class AskServerRestart : Form
    {
        MainWindow main;
        System.Media.SoundPlayer player;
        bool isPlaying;
        /// <summary>
        /// Captured once when the form is constructed; Load checks the settings value again before
        /// passing this copy to PlaySound.
        /// </summary>
        string sound = Properties.Settings.Default.NotificationSound;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Seconds left before an automatic restart; it is decremented before being displayed, so
        /// the first tick shows "Restart (29s)" and the thirtieth reaches 0.
        /// </summary>
        private int counter = 30;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private Label labelStatusDescription;
        private Button btnRestart;
        private Button btnStop;

        public AskServerRestart(MainWindow m)
        {
            InitializeComponent();
            main = m;
            TopMost = main.TopMost;
            timer.Interval = 1000;
            timer.Enabled = true;
            timer.Tick += new EventHandler(Timer_Tick);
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

            // Play starts the sound asynchronously; isPlaying is then set only when the chosen
            // resource stream holds data, so later Stop calls are skipped for an empty one.
            player.Play();
            player.Stream.Position = 0;
            isPlaying = player.Stream.Length > 0;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            counter--;
            btnRestart.Text = "Restart (" + counter + "s)";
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

        private void btnStop_Click(object sender, EventArgs e)
        {
            timer.Enabled = false;
            main.restartServer = false;
            // Choosing Stop also resets main's percent label and progress bar to zero.
            main.labelPercent.Text = "0% completed";
            main.progressBar.Value = 0;
            
            if (isPlaying)
                player.Stop();
            
            Close();
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            timer.Enabled = false;
            main.restartServer = true;
            
            if (isPlaying)
                player.Stop();
            
            Close();
        }

        private void AskServerRestart_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isPlaying)
                player.Stop();

            timer.Enabled = false;
        }

        private void AskServerRestart_Load(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.NotificationSound != "null")
            {
                PlaySound(sound);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskServerRestart));
            this.pictureBox1 = new PictureBox();
            this.labelStatusDescription = new Label();
            this.btnRestart = new Button();
            this.btnStop = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            // pictureBox1
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;

            // labelStatusDescription
            this.labelStatusDescription.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelStatusDescription.Location = new Point(46, 13);
            this.labelStatusDescription.Name = "labelStatusDescription";
            this.labelStatusDescription.Size = new Size(272, 51);
            this.labelStatusDescription.TabIndex = 0;
            this.labelStatusDescription.Text = "The server uptime limit has been reached.\r\nWhat do you want to do?";

            // btnRestart
            this.btnRestart.Location = new Point(125, 76);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new Size(100, 27);
            this.btnRestart.TabIndex = 1;
            this.btnRestart.Text = "Restart (30s)";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new EventHandler(this.btnRestart_Click);

            // btnStop
            this.btnStop.Location = new Point(231, 76);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(87, 27);
            this.btnStop.TabIndex = 3;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new EventHandler(this.btnStop_Click);

            // AskServerRestart
            this.AcceptButton = this.btnRestart;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(329, 115);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.labelStatusDescription);
            this.Controls.Add(this.pictureBox1);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AskServerRestart";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Server uptime";
            this.FormClosing += new FormClosingEventHandler(this.AskServerRestart_FormClosing);
            this.Load += new EventHandler(this.AskServerRestart_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
