/*
 * Shows the end-of-game score panel, which slides down from above the screen and back up again.
 * Configure must be called before each showing. It fills in the score and total, picks the high or
 * low message, portrait and sound at a score of 7, centres every element on one column, and starts
 * the slide-in tween. Draw, called every frame, reads the panel's Y from that tween and places
 * every other element relative to it. A completed click on the play-again button reverses the
 * tween and sets closing, and Draw raises Finished once the slide-out ends.
 */
using System;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Windows.Forms;


namespace TorvoVex
{
    class clsScoreCard
    {
        public delegate void EventHandler(clsScoreCard ScoreCard);
        public event EventHandler Finished;

        dxImageViewer imgBackground;
        dxImageViewer imgGeorgeHigh;
        dxImageViewer imgGeorgeLow;
        dxTextEx txtYourScore;
        dxTextEx txtOutOf;
        dxTextEx txtScore;
        dxTextEx txtTotal;
        dxTextFormattedEx txtDescription;
        clsRoundedButton butPlayAgain;
        dxTween twY;
        /// <summary>
        /// This is true from a play-again click until the slide-out finishes, so that Finished is
        /// raised only once.
        /// </summary>
        bool closing;

        public clsScoreCard(Device Device)
        {
            imgBackground = new dxImageViewer(Device);
            imgBackground.FileName = Program.ScreenPath + "ScoreBackground.png";
            imgBackground.Load();
            imgBackground.Image.Preload();
            // The panel is centred horizontally; for example, a 1920-wide window and a 1000-wide
            // image give X = 460.
            imgBackground.X = (Program.WinWidth - imgBackground.Width) / 2;

            imgGeorgeHigh = new dxImageViewer(Device);
            imgGeorgeHigh.FileName = Program.ScreenPath + "GeorgeHigh.png";
            imgGeorgeHigh.Load();
            imgGeorgeHigh.Image.Preload();
            // The two portraits sit at opposite sides of the panel, and Configure shows only one
            // of them.
            imgGeorgeHigh.X = imgBackground.X + 479;

            imgGeorgeLow = new dxImageViewer(Device);
            imgGeorgeLow.FileName = Program.ScreenPath + "GeorgeLow.png";
            imgGeorgeLow.Load();
            imgGeorgeLow.Image.Preload();
            imgGeorgeLow.X = imgBackground.X + 118;

            txtYourScore = new dxTextEx(Device);
            txtYourScore.Text = "YOUR SCORE";
            txtYourScore.Style.Name = "Whitney-Black";
            txtYourScore.Style.Size = 44;
            txtYourScore.Style.Bold = true;
            txtYourScore.Style.Color = Color.FromArgb(235, 110, 31);
            txtYourScore.Style.Shadow = false;
            txtYourScore.Create();

            txtScore = new dxTextEx(Device);
            txtScore.Text = "0";
            txtScore.Style.Name = "Whitney-Black";
            txtScore.Style.Size = 92;
            txtScore.Style.Bold = true;
            txtScore.Style.Color = Color.FromArgb(58, 111, 143);
            txtScore.Style.Shadow = false;
            txtScore.Create();

            txtTotal = new dxTextEx(Device);
            txtTotal.Text = "10";
            // The total copies the score's style, so both numbers are drawn with the same font,
            // size and colour.
            txtTotal.Style.Copy(txtScore.Style);
            txtTotal.Create();

            txtOutOf = new dxTextEx(Device);
            txtOutOf.Text = "out of";
            txtOutOf.Style.Name = "Whitney-Medium";
            txtOutOf.Style.Size = 22;
            txtOutOf.Style.Color = Color.Black;
            txtOutOf.Style.Shadow = false;
            txtOutOf.Create();

            txtDescription = new dxTextFormattedEx(Device);
            txtDescription.Text = "Text";
            txtDescription.Style.Name = "Whitney-Medium";
            txtDescription.Style.Size = 28;
            txtDescription.Style.Color = Color.Black;
            txtDescription.Style.Shadow = false;
            txtDescription.Style.Leading = 1.2f;
            txtDescription.Style.Alignment = dxTextStyle.AlignmentMode.Center;
            // The width is set in unscaled text units, so dividing by ScaleX makes the text wrap
            // at 469 pixels once it is drawn scaled.
            txtDescription.Width = (int)(469 / txtDescription.ScaleX);

            butPlayAgain = new clsRoundedButton(Program.Res.imgButtonBackground);
            butPlayAgain.Text = "PLAY AGAIN";
            butPlayAgain.Configure();
            butPlayAgain.ReverseColors();

            twY = new dxTween();
        }

        public void Dispose()
        {
            imgBackground.Dispose();
            imgGeorgeHigh.Dispose();
            imgGeorgeLow.Dispose();
            imgBackground = null;
            imgGeorgeHigh = null;
            imgGeorgeLow = null;
            txtYourScore.Dispose();
            txtOutOf.Dispose();
            txtScore.Dispose();
            txtTotal.Dispose();
            txtDescription.Dispose();
            txtYourScore = null;
            txtOutOf = null;
            txtScore = null;
            txtTotal = null;
            txtDescription = null;
            butPlayAgain.Dispose();
            butPlayAgain = null;
            twY = null;
        }

        public void Configure(int Score, int Total)
        {
            int Left = 0;
            int ScoreSetWidth = 0;

            txtScore.Text = Score.ToString();
            txtTotal.Text = Total.ToString();
            // This is the width of the whole "score out of total" row, used to centre it on Left.
            // For example, widths of 60, 80 and 60 give 215, so the score starts 107 pixels left
            // of the column.
            ScoreSetWidth = (int)(txtScore.Width + txtTotal.Width + txtOutOf.Width) + 15;
            // The branch depends only on Score and not on Total. In each branch the text column is
            // placed on the side of the panel away from the shown portrait: at +260 for the high
            // portrait at +479, and at +560 for the low portrait at +118.
            if (Score >= 7)
            {
                txtDescription.Text = "As George Bellanex\nwould say, \"Huzzah!\"\nYou know your history!";
                Left = (int)imgBackground.X + 260;
                Program.Res.audHighScore.Play();
            }
            else
            {
                txtDescription.Text = "Nice try, but George Bellanex\nwould say, \"Never despair...put\nforth new exertions.\"";
                Left = (int)imgBackground.X + 560;
                Program.Res.audLowScore.Play();
            }
            // Configure must follow the new Text, because the layout below reads
            // txtDescription.ScaleWidth.
            txtDescription.Configure();
            imgGeorgeHigh.Visible = (Score >= 7);
            imgGeorgeLow.Visible = (Score < 7);
            txtYourScore.Left = Left - txtYourScore.Width / 2;
            txtScore.Left = Left - ScoreSetWidth / 2;
            // The words "out of" and the total follow the score, each 5 pixels after the element
            // before it.
            txtOutOf.Left = txtScore.Left + txtScore.Width + 5;
            txtTotal.Left = txtOutOf.Left + txtOutOf.Width + 5;
            txtDescription.Left = Left - txtDescription.ScaleWidth / 2f;
            butPlayAgain.X = Left - butPlayAgain.Width / 2;

            // The panel starts its own height above the top of the screen, so it is hidden at
            // first, and it slides down to Y = 252 over half a second of frames.
            twY.Begin = -imgBackground.Height;
            twY.End = 252;
            twY.Duration = Program.Canvas.FramesPerSecond / 2;
            // Clearing closing here stops an earlier close from raising Finished on the new
            // showing.
            closing = false;
        }

        public void Draw()
        {
            // Only the background's Y comes from the tween; every element below is offset from it,
            // so the whole card moves as one piece.
            imgBackground.Y = twY.Calculate();
            // Each portrait is centred vertically within the background.
            imgGeorgeHigh.Y = imgBackground.Y + (imgBackground.Height - imgGeorgeHigh.Height) / 2;
            imgGeorgeLow.Y = imgBackground.Y + (imgBackground.Height - imgGeorgeLow.Height) / 2;
            txtYourScore.Top = imgBackground.Y + 70;
            txtOutOf.Top = imgBackground.Y + 154;
            txtScore.Top = imgBackground.Y + 111;
            txtTotal.Top = txtScore.Top;
            txtDescription.Top = imgBackground.Y + 230;
            butPlayAgain.Y = imgBackground.Y + 381;

            imgBackground.Draw();
            imgGeorgeHigh.Draw();
            imgGeorgeLow.Draw();
            txtYourScore.Draw();
            txtOutOf.Draw();
            txtScore.Draw();
            txtTotal.Draw();
            txtDescription.Draw();
            butPlayAgain.Draw();
            // Finished is raised only after the reversed tween has carried the panel back off
            // screen, and clearing closing makes it fire once.
            if (closing && twY.Finished)
            {
                if (Finished != null)
                    Finished(this);
                closing = false;
            }
        }

        public bool MouseDown(MouseEventArgs e)
        {
            // This returns whether the button took the press.
            return butPlayAgain.MouseDown(e);
        }

        public bool MouseUp(MouseEventArgs e)
        {
            bool Result = false;
            if (butPlayAgain.MouseUp(e))
            {
                // Reversing the slide-in tween sends the panel back up toward its starting
                // position above the screen. The result sound is stopped at the same time.
                twY.Reverse();
                closing = true;
                Program.Res.audHighScore.Stop();
                Program.Res.audLowScore.Stop();
                Result = true;
            }
            return Result;
        }
    }

}
