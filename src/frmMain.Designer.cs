namespace dotted
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrSec = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrSec
            // 
            this.tmrSec.Enabled = true;
            this.tmrSec.Interval = 62;
            this.tmrSec.Tick += new System.EventHandler(this.tmrSec_Tick);
            // 
            // frmMain
            // 
            this.Text = "dotted";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyUp);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer tmrSec;
    }
}
