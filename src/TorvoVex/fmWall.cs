using System;
using System.Windows.Forms;
using System.Drawing;

namespace TorvoVex
{
    public partial class fmWall : Form
    {
        public fmWall()
        {
            InitializeComponent();
        }

        private void fmWall_Load(object sender, EventArgs e)
        {
            this.BackColor = Color.Black;
            this.Left = Screen.PrimaryScreen.Bounds.Left;
            this.Top = Screen.PrimaryScreen.Bounds.Top;
            this.Width = Program.WinWidth;
            this.Height = Program.WinHeight;
            lblStatus.ForeColor = Color.White;
        }
        
        private void fmWall_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape: // escape pressed. Quit the application.
                    Program.Running = false;
                    break;
                case Keys.F1:
                    Program.Canvas.Script = Program.Res.scrAttract;
                    break;
                case Keys.F5:
                    Program.Res.scrGame.ShowLights();
                    break;
                case Keys.F6:
                    Program.Res.scrGame.HideLights();
                    break;
            }
        }

        private void fmWall_MouseDown(object sender, MouseEventArgs e)
        {
            if (Program.Canvas != null)
            {                
                Program.Canvas.MouseDown(sender, e);
            }
        }

        private void fmWall_MouseMove(object sender, MouseEventArgs e)
        {
            if (Program.Canvas != null)
            {
                Program.Canvas.MouseMove(sender, e);
            }
        }

        private void fmWall_MouseUp(object sender, MouseEventArgs e)
        {
            if (Program.Canvas != null)
            {
                Program.Canvas.MouseUp(sender, e);
            }
        }

        public void PostDelay(int Interval)
        {
            string NewText = "Application will start in "+Interval.ToString()+" seconds";
            if (lblStatus.Text != NewText)
            {
                lblStatus.Text = NewText;
            }
        }

        public void ClearDelay()
        {
            lblStatus.Visible = false;
        }
    }
}
