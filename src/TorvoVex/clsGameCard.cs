/*
 * Models one card as a set of image viewers (border, front, dimmed front, back, detail) that move
 * together, plus tweens for position, scale, rotation and horizontal scale. Nothing animates on
 * its own: each Draw call moves the active tweens on, applies their values and then renders
 * according to Side and State. SnapTo starts a move, and when a move aimed away from the source
 * position ends, Draw raises SnapComplete 100 ms later. Flip narrows the front to zero width,
 * switches Side to Back and widens the back image, then raises FlipComplete.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;


namespace TorvoVex
{
    class clsGameCard
    {
        public delegate void EventHandler(clsGameCard Card);

        /// <summary>
        /// State sets the border tint and whether the full or the dimmed front is drawn; clsGame
        /// picks only Active cards.
        /// </summary>
        public enum States { Active, Selected, Inactive };
        /// <summary>
        /// Draw renders the card only while Answer is Unselected.
        /// </summary>
        public enum AnswerStates { Unselected, Correct, Incorrect };
        public enum Sides { Front, Back };

        public clsGameCard.States State;
        /// <summary>
        /// The Source fields hold the card's resting pose: the target of SnapToSource and where
        /// DrawGhost draws.
        /// </summary>
        public float SourceX;
        public float SourceY;
        public float SourceRotation;

        public clsGameCard.Sides Side;
        public clsGameCard.AnswerStates Answer;

        public string Description = "";
        public string Caption = "";

        public bool Correct;


        public int Column;
        public byte Address;
        public byte Relay;

        private dxImageViewer imgFront;
        private dxImageViewer imgFrontDim;
        private dxImageViewer imgBack;
        private dxImageViewer imgBorder;
        private dxImageViewer imgDetail;

        private dxTween twX;
        private dxTween twY;
        private dxTween twScale;
        private dxTween twRotation;
        private dxTween twScaleX;

        /// <summary>
        /// Set when a move aims somewhere other than SourceX; when that move finishes, the
        /// SnapComplete delay starts.
        /// </summary>
        private bool snappingToHotspot;
        /// <summary>
        /// Environment.TickCount when a hotspot move finished; 0 means no SnapComplete is pending.
        /// </summary>
        private int snapTime;
        /// <summary>
        /// True during the first half of a flip, while the border and front narrow.
        /// </summary>
        private bool flippingFront;

        public float SourceScale = 1.0F;


        public event EventHandler SnapComplete;
        public event EventHandler FlipComplete;


        public clsGameCard(dxImage Border)
        {
            // The border viewer is loaded from the shared dxImage rather than a file, and the
            // other viewers are created on its device.
            imgBorder = new dxImageViewer(Border.Device);
            imgBorder.Load(Border);
            imgBorder.AlignToCenter();

            imgFront = new dxImageViewer(Border.Device);
            imgFrontDim = new dxImageViewer(Border.Device);
            imgBack = new dxImageViewer(Border.Device);
            imgDetail = new dxImageViewer(Border.Device);

            twX = new dxTween();
            twY = new dxTween();
            twScale = new dxTween();
            twRotation = new dxTween();
            twScaleX = new dxTween();
        }


        public void Dispose()
        {
            this.imgBorder.Dispose();
            this.imgFront.Dispose();
            this.imgFrontDim.Dispose();
            this.imgBack.Dispose();
            this.imgDetail.Dispose();

            this.imgBorder = null;
            this.imgFront = null;
            this.imgFrontDim = null;
            this.imgBack = null;
            this.imgDetail = null;

            this.twX = null;
            this.twY = null;
            this.twScale = null;
            this.twRotation = null;
            this.twScaleX = null;
        }


        public string Front
        {
            get { return this.imgFront.FileName; }
            // Assigning a file name loads and preloads the image at once, then calls
            // AlignToCenter; FrontDimmed and Back work the same way.
            set { this.imgFront.FileName = value; imgFront.Load(); imgFront.Image.Preload(); imgFront.AlignToCenter(); }
        }




        public string FrontDimmed
        {
            get { return this.imgFrontDim.FileName; }
            set { this.imgFrontDim.FileName = value; imgFrontDim.Load(); imgFrontDim.Image.Preload(); imgFrontDim.AlignToCenter(); }
        }


        public string Back
        {
            get { return this.imgBack.FileName; }
            set { this.imgBack.FileName = value; imgBack.Load(); imgBack.Image.Preload(); imgBack.AlignToCenter(); }
        }


        public string Detail
        {
            get { return this.imgDetail.FileName; }
            // Unlike the other image properties, this one does not call AlignToCenter.
            set { this.imgDetail.FileName = value; imgDetail.Load(); imgDetail.Image.Preload(); }
        }


        public dxImageViewer DetailImage
        {
            get { return this.imgDetail; }
        }


        public float X
        {
            // Reads come from the front viewer. Writes move the front, dimmed front and border,
            // but not back or detail; Draw copies the border position to the back when that side
            // shows.
            get { return this.imgFront.X; }
            set
            {
                this.imgFront.X = value;
                this.imgFrontDim.X = value;
                this.imgBorder.X = value;
            }
        }


        public float Y
        {
            get { return this.imgFront.Y; }
            set
            {
                this.imgFront.Y = value;
                this.imgFrontDim.Y = value;
                this.imgBorder.Y = value;
            }
        }


        public float Scale
        {
            get { return this.imgFront.Scale; }
            set
            {
                this.imgFront.Scale = value;
                this.imgFrontDim.Scale = value;
                this.imgBorder.Scale = value;
            }
        }


        public float Rotation
        {
            get { return this.imgFront.Rotation; }
            set
            {
                this.imgFront.Rotation = value;
                this.imgFrontDim.Rotation = value;
                this.imgBorder.Rotation = value;
            }
        }


        public bool Busy
        {
            // The X tween's Duration acts as the move-in-progress flag: SnapTo sets it and Draw
            // zeroes it when the move finishes.
            get { return this.twX.Duration > 0; }
        }


        public void Draw()
        {
            bool flipped = false;

            // An answered card is neither animated nor drawn, so its tweens and any pending
            // SnapComplete wait until Reset sets Answer back to Unselected.
            if (this.Answer != AnswerStates.Unselected)
                return;

            if (this.twX.Duration > 0)
            {
                // Only the front's values come from the tweens; border and dimmed front copy them
                // so all three stay aligned.
                this.imgFront.X = this.twX.Calculate();
                this.imgFront.Y = this.twY.Calculate();
                this.imgFront.Scale = this.twScale.Calculate();
                this.imgFront.Rotation = this.twRotation.Calculate();
                this.imgBorder.X = this.imgFront.X;
                this.imgBorder.Y = this.imgFront.Y;
                this.imgBorder.Scale = this.imgFront.Scale;
                this.imgBorder.Rotation = this.imgFront.Rotation;
                this.imgFrontDim.X = this.imgFront.X;
                this.imgFrontDim.Y = this.imgFront.Y;
                this.imgFrontDim.Scale = this.imgFront.Scale;
                this.imgFrontDim.Rotation = this.imgFront.Rotation;

                if (this.twX.Finished)
                {
                    if (this.snappingToHotspot) //..only do this for setting down stuff on the screen, not in return to starts
                    {
                        this.snappingToHotspot = false;
                        this.snapTime = Environment.TickCount;
                    }
                    // Zeroing Duration ends the move, so later Draw calls skip this block and Hit
                    // and Busy treat the card as idle.
                    this.twX.Duration = 0;
                }
            }

            // SnapComplete fires on the first Draw at least 100 ms after the hotspot move ended;
            // without further Draw calls it does not fire.
            if (this.snapTime != 0 && Environment.TickCount - this.snapTime >= 100)
            {
                this.snapTime = 0;
                if (this.SnapComplete != null)
                    this.SnapComplete(this);
            }

            // The flip runs in two halves on one tween. First the border and front narrow to
            // ScaleX 0; then Reverse is called and the same tween drives the back image's ScaleX,
            // raising FlipComplete when that half finishes.
            if (!this.twScaleX.Finished)
            {
                if (this.flippingFront)
                {
                    this.imgBorder.ScaleX = this.twScaleX.Calculate();
                    this.imgFront.ScaleX = this.imgBorder.ScaleX;

                    if (this.twScaleX.Finished)
                    {
                        // flipped holds off the switch to Back until this frame's front has been
                        // drawn.
                        flipped = true;
                        this.twScaleX.Reverse();
                        this.flippingFront = false;
                    }
                }
                else
                {
                    this.imgBack.ScaleX = this.twScaleX.Calculate();
                    if (this.twScaleX.Finished && this.FlipComplete != null)
                        this.FlipComplete(this);
                }
            }


            switch (this.Side)
            {
                case Sides.Front:
                    // A translucent black pass drawn with Draw(5) goes down before the normal
                    // border pass.
                    this.imgBorder.Color = Color.FromArgb(32, 0, 0, 0);
                    this.imgBorder.Draw(5);

                    switch (this.State)
                    {
                        case States.Active:
                            this.imgBorder.Color = Color.FromArgb(206, 214, 214);
                            this.imgFront.Color = Color.White;
                            this.imgBorder.Draw();
                            this.imgFront.Draw();
                            break;

                        case States.Selected:
                            this.imgBorder.Color = Color.FromArgb(219, 170, 0);
                            this.imgFront.Color = Color.White;
                            this.imgBorder.Draw();
                            this.imgFront.Draw();
                            break;

                        case States.Inactive:
                            // Inactive cards show a faint border and the dimmed front at half
                            // alpha (128 of 255).
                            this.imgBorder.Color = Color.FromArgb(64, 206, 214, 214);
                            this.imgFrontDim.Color = Color.FromArgb(128, 255, 255, 255);
                            this.imgBorder.Draw();
                            this.imgFrontDim.Draw();
                            break;
                    }
                    if (flipped)
                        this.Side = Sides.Back;
                    break;

                case Sides.Back:
                    // The back follows the border's X and Y only; it keeps its own scale and
                    // rotation.
                    this.imgBack.X = this.imgBorder.X;
                    this.imgBack.Y = this.imgBorder.Y;
                    this.imgBack.Color = Color.FromArgb(32, 0, 0, 0);
                    this.imgBack.Draw(5);
                    this.imgBack.Color = Color.White;
                    this.imgBack.Draw();
                    break;
            }
        }


        public void DrawGhost()
        {
            float xSav;
            float ySav;
            float scaleSav;
            float rotationSav;


            // The current pose is saved and restored around the draw, so ghosting at the source
            // slot leaves the card's live position and tweens unchanged.
            xSav = this.X;
            ySav = this.Y;
            scaleSav = this.Scale;
            rotationSav = this.Rotation;

            this.X = this.SourceX;
            this.Y = this.SourceY;
            this.Scale = this.SourceScale;
            this.Rotation = this.SourceRotation;

            this.imgBorder.Color = Color.FromArgb(44, 44, 44);
            this.imgFrontDim.Color = Color.FromArgb(128, 255, 255, 255);
            this.imgBorder.Draw();
            this.imgFrontDim.Draw();

            this.X = xSav;
            this.Y = ySav;
            this.Scale = scaleSav;
            this.Rotation = rotationSav;
        }


        public bool Hit(System.Windows.Forms.MouseEventArgs e)
        {
            // A card that is in the middle of a move cannot be hit.
            if (this.twX.Duration > 0) return false;

            // The test is an axis-aligned box around the border's centre using its scaled size,
            // with rotation not taken into account; with X 500 and ScaleWidth 200, hits run from
            // 400 to 600.
            if (e.X >= this.imgBorder.X - this.imgBorder.ScaleWidth / 2 &&
                e.X <= this.imgBorder.X + this.imgBorder.ScaleWidth / 2 &&
                e.Y >= this.imgBorder.Y - this.imgBorder.ScaleHeight / 2 &&
                e.Y <= this.imgBorder.Y + this.imgBorder.ScaleHeight / 2)
            {
                return true;
            }
            return false;
        }


        public void Reset(bool TweenToPosition)
        {
            this.Side = Sides.Front;
            // An animated reset tweens from the current pose over half of
            // Program.Canvas.FramesPerSecond; otherwise the card jumps straight to its source
            // pose.
            if (TweenToPosition)
                this.SnapToSource(Program.Canvas.FramesPerSecond / 2);
            else
                this.PositionAtSource();
            this.Answer = AnswerStates.Unselected;
        }


        public bool InPosition
        {
            // Finished on the X tween serves as the card's settled flag.
            get { return this.twX.Finished; }
        }


        public void PositionAtSource()
        {
            this.X = this.SourceX;
            this.Y = this.SourceY;
            this.Scale = this.SourceScale;
            this.Rotation = this.SourceRotation;
        }


        public void SnapToSource(int Duration)
        {
            this.SnapTo(this.SourceX, this.SourceY, this.SourceScale, this.SourceRotation, Duration);
        }


        public void SnapTo(float X, float Y, float Scale, float Rotation, int Duration)
        {
            // Each tween starts at the front viewer's current value, so a move begun mid-flight
            // continues from where the card is.
            this.twX.Begin = this.imgFront.X;
            this.twX.End = X;
            this.twX.Duration = Duration;

            this.twY.Begin = this.imgFront.Y;
            this.twY.End = Y;
            this.twY.Duration = Duration;

            this.twScale.Begin = this.imgFront.Scale;
            this.twScale.End = Scale;
            this.twScale.Duration = Duration;

            this.twRotation.Begin = this.imgFront.Rotation;
            this.twRotation.End = Rotation;
            this.twRotation.Duration = Duration;

            // A target at SourceX counts as a return to source, so SnapToSource clears the flag
            // and only other targets lead to SnapComplete.
            this.snappingToHotspot = (X != this.SourceX);
        }


        public void Flip(int Duration)
        {
            // The first half runs from the border's current horizontal scale down to 0.
            this.twScaleX.Begin = this.imgBorder.ScaleX;
            this.twScaleX.End = 0f;
            this.twScaleX.Duration = Duration;
            this.flippingFront = true;
        }


    }//end of class

}
