using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoVex
{
    class clsRoundedButton
    {
        dxImageViewer imgBackground;
        dxTextEx txtText;
        Color backColor = Color.FromArgb(58, 111, 143);
        Color textColor = Color.White;

        public clsRoundedButton(dxImage Background)
        {
            imgBackground = new dxImageViewer(Background.Device);
            imgBackground.Load(Background);

            txtText = new dxTextEx(Background.Device);
            txtText.Style.Name = "Whitney-Black";
            txtText.Style.Size = 40;
            txtText.Style.Bold = true;
        }

        public void Dispose()
        {
            imgBackground.Dispose();
            txtText.Dispose();
            imgBackground = null;
            txtText = null;
        }

        public string Text
        {
            get { return txtText.Text; }
            set { txtText.Text = value; }
        }

        public float X
        {
            get { return imgBackground.X; }
            set { imgBackground.X = value; }
        }

        public float Y
        {
            get { return imgBackground.Y; }
            set { imgBackground.Y = value; }
        }

        public int Width
        {
            get { return imgBackground.ScaleWidth; }
        }

        public int Height
        {
            get { return imgBackground.ScaleHeight; }
        }

        /// <summary>
        /// Size the background to the text with a margin around it
        /// </summary>
        public void Configure()
        {
            txtText.Create();
            imgBackground.ScaleX = (txtText.Width + 60) / imgBackground.Width;
            imgBackground.ScaleY = (txtText.Height + 30) / imgBackground.Height;
        }

        public void ReverseColors()
        {
            Color c = backColor;
            backColor = textColor;
            textColor = c;
        }

        public void Draw()
        {
            imgBackground.Color = backColor;
            imgBackground.Draw();
            txtText.Style.Color = textColor;
            txtText.Left = X + (Width - txtText.Width) / 2;
            txtText.Top = Y + (Height - txtText.Height) / 2;
            txtText.Draw();
        }

        public bool MouseDown(MouseEventArgs e)
        {
            return imgBackground.MouseDown(e);
        }

        public bool MouseUp(MouseEventArgs e)
        {
            return imgBackground.MouseUp(e);
        }
    }
}
