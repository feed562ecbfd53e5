/*
 * Runs the attract screen: a full-screen slideshow listed in the config, a title drawn twice
 * (black-tinted, then white) that glides to each slide's configured spot, a test-your-knowledge
 * image and a two-state button stacked under it, and a touch-to-begin prompt that fades in on
 * every slide but the first. LoadGraphics must run before Start, which resets the tweens and
 * switches the relays off; Update then advances the tweens and the slide timer each frame and Draw
 * paints them. Any mouse release hands control to the game script. During the transitions, the
 * game's contents are drawn underneath while the slides move vertically with twY.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoVex {
    internal class scrAttract : dxScript {
        /// <summary>
        /// One slideshow entry: X and Y are where the title moves while this slide shows, not where
        /// the image sits, because every image's Y follows twY; WaitTime is in milliseconds, read
        /// from seconds with a default of 5.
        /// </summary>
        private struct SlideShowItems {
            public dxImageViewer Image;
            public int X;
            public int Y;
            public int WaitTime;
        }

        bool loaded = false;
        /// <summary>
        /// Set by BeginTransitionOut and cleared in Start; while set, Update stops advancing slides
        /// and fades the previous slide by 20 alpha per frame.
        /// </summary>
        bool transitioning = false;
        /// <summary>
        /// Drives the vertical position shared by all slides, from WinHeight to 0 on entry; its
        /// Finished flag ends both transitions.
        /// </summary>
        dxTween twY;
        dxTween twImageAlpha;
        dxTween twTitleX;
        dxTween twTitleY;
        dxTween twTouchAlpha;
        dxImageViewer imgTitle;
        dxImageViewer imgTouchToBegin;
        dxImageViewer imgTestKnowledge;
        clsMultiStateButton butTouch;
        System.Collections.Generic.List<SlideShowItems> images;
        int imagePos;
        /// <summary>
        /// Index of the slide being covered, -1 until the first advance; imageLastTime is the tick
        /// count when the current slide started.
        /// </summary>
        int imageLastPos = -1;
        int imageLastTime;

        public scrAttract() {
            twY = new dxTween();
            twImageAlpha = new dxTween();
            twTitleX = new dxTween();
            twTitleY = new dxTween();
            twTouchAlpha = new dxTween();

            images = new System.Collections.Generic.List<SlideShowItems>();
        }

        // Public Overrides:
        public override void Dispose() {
            // Only LoadGraphics creates these fields, so an unloaded instance has nothing to
            // release.
            if(loaded == false) { return; }

            if(images.Count > 0) {
                for(int i = 0; i <= images.Count - 1; i++) {
                    images[i].Image.Dispose();
                }
                images.Clear();
            }
            images = null;

            imgTitle.Dispose();
            imgTouchToBegin.Dispose();
            imgTestKnowledge.Dispose();
            imgTitle = null;
            imgTouchToBegin = null;
            imgTestKnowledge = null;

            butTouch.Dispose();
            butTouch = null;

            twY = null;
            twImageAlpha = null;
            twTitleX = null;
            twTitleY = null;
            twTouchAlpha = null;

            loaded = false;
        }

        public override void LoadGraphics() {
            //Title
            imgTitle = new dxImageViewer(Canvas.Device);
            imgTitle.FileName = Program.ScreenPath + "AttractText.png";
            imgTitle.Load();
            imgTitle.Image.Preload();

            //Touch To Begin
            imgTouchToBegin = new dxImageViewer(Canvas.Device);
            imgTouchToBegin.FileName = Program.ScreenPath + "TouchAnywhereToBegin.png";
            imgTouchToBegin.Load();
            imgTouchToBegin.Image.Preload();
            imgTouchToBegin.X = 50f;
            // Anchors the prompt 30 pixels above the bottom edge, e.g. a 100-pixel-high image at
            // WinHeight 1080 gets Y 950.
            imgTouchToBegin.Y = Program.WinHeight - (imgTouchToBegin.Height + 30f);

            butTouch = new clsMultiStateButton(Canvas.Device);
            butTouch.Add(Program.ScreenPath + "TouchToBeginUp.png");
            butTouch.Add(Program.ScreenPath + "TouchToBeginDown.png");
            butTouch.X = 325f;

            //Test your knowledge
            imgTestKnowledge = new dxImageViewer(Canvas.Device);
            imgTestKnowledge.FileName = Program.ScreenPath + "testknowledge.png";
            imgTestKnowledge.Load();
            imgTestKnowledge.Image.Preload();

            //SlideShow
            Program.Config.Section = "Attract";

            int i;
            // Slides come from sections "Attract 1" to "Attract Count"; Start and Update index the
            // list directly, so they need at least one entry.
            int iCount = Program.Config.ReadNumber("Count");
            if(iCount > 0) {
                for(i = 0; i <= iCount - 1; i++) {
                    Program.Config.Section = "Attract " + (i + 1).ToString();
                    SlideShowItems iNew = new SlideShowItems();

                    iNew.Image = new dxImageViewer(Canvas.Device);
                    iNew.Image.FileName = Program.ScreenPath + "Attract\\" + Program.Config.ReadString("File");
                    iNew.Image.Load();
                    iNew.Image.Image.Preload();
                    // Each image is stretched to the window separately per axis, e.g. a 1024x768
                    // file at 1920x1080 gets scale 1.875 by 1.40625.
                    iNew.Image.ScaleX = (float)Program.WinWidth / iNew.Image.Width;
                    iNew.Image.ScaleY = (float)Program.WinHeight / iNew.Image.Height;
                    iNew.X = Program.Config.ReadNumber("X");
                    iNew.Y = Program.Config.ReadNumber("Y");
                    iNew.WaitTime = Program.Config.ReadNumber("WaitTime", 5) * 1000;
                    images.Add(iNew);
                }
            }
            // Program.Main reads "Timeout" after the scripts load without setting Section again,
            // so the section is put back here.
            Program.Config.Section = "Settings";

            loaded = true;
        }

        public override void Start() {
            // The canvas times out to this very screen, so the timeout is turned off while it
            // shows and Stop turns it back on.
            Canvas.TimeoutEnabled = false;
            Program.Res.audWait.Stop();
            Program.Res.audHighScore.Stop();
            Program.Res.audLowScore.Stop();

            // Both relay addresses get the all-off command, then a 100 ms pause before the port is
            // closed; a later relay command reopens it, because send opens on demand.
            if(Program.Res.Relay.IsOpen) {
                Program.Res.Relay.RelayAllOff(0);
                Program.Res.Relay.RelayAllOff(1);
                System.Threading.Thread.Sleep(100);
                Program.Res.Relay.Close();
            }

            twY.Begin = Program.WinHeight;
            twY.End = 0;
            // Durations follow the canvas frame rate, with 60 used while the rate still reads 0,
            // e.g. 30 fps gives a duration of 30.
            if(Canvas.FramesPerSecond == 0) {
                twY.Duration = 60;
            } else {
                twY.Duration = Canvas.FramesPerSecond;
            }
            butTouch.Selected = 0;

            // The title starts below the screen, offset by the first slide's Y, and prepareImage
            // then tweens it to that slide's X and Y.
            imgTitle.X = images[0].X;
            imgTitle.Y = Program.WinHeight + images[0].Y;

            // Centres the text image and the button on the title, e.g. a title at X 100 that is
            // 800 wide and a 400-wide image give X 300.
            imgTestKnowledge.X = imgTitle.X + imgTitle.Width / 2 - imgTestKnowledge.Width / 2;
            butTouch.X = imgTitle.X + imgTitle.Width / 2 - butTouch.Width / 2;

            imgTouchToBegin.Alpha = 0;
            twTouchAlpha.Begin = 0;
            twTouchAlpha.End = 0;
            twTouchAlpha.Duration = twY.Duration;

            imagePos = 0;
            imageLastPos = -1;
            imageLastTime = Environment.TickCount;
            transitioning = false;

            prepareImage();
        }

        public override void Stop() {
            Canvas.TimeoutEnabled = true;
        }

        public override void Update(int TicksSinceLastDraw, bool FromVideo) {
            twY.Calculate();
            for(int i = 0; i <= images.Count - 1; i++) {
                images[i].Image.Y = twY.Value;
            }

            imgTitle.X = twTitleX.Calculate();
            imgTitle.Y = twTitleY.Calculate();

            // During a transition out, the previous slide loses 20 alpha per frame while the
            // current one follows twImageAlpha, which BeginTransitionOut has aimed at 0.
            if(transitioning == true) {
                if(imageLastPos > -1) {
                    images[imageLastPos].Image.Alpha -= 20;
                }
                if(imagePos > -1) {
                    images[imagePos].Image.Alpha = (int)twImageAlpha.Calculate();
                }

            } else {
                // Otherwise the current slide fades in over the older one, left at its last alpha
                // beneath it; once WaitTime has passed, the index advances and wraps, e.g. with 3
                // slides index 2 becomes 3 and is reset to 0.
                images[imagePos].Image.Alpha = (int)twImageAlpha.Calculate();

                if(Environment.TickCount - imageLastTime >= images[imagePos].WaitTime) {
                    imageLastPos = imagePos;
                    imagePos += 1;
                    if(imagePos == images.Count) {
                        imagePos = 0;
                    }
                    // The incoming slide starts transparent, and prepareImage restarts the fade,
                    // title and prompt tweens from their current values.
                    images[imagePos].Image.Alpha = 0;
                    prepareImage();

                    imageLastTime = Environment.TickCount;
                }
            }

            imgTouchToBegin.Alpha = (int)twTouchAlpha.Calculate();
            // The button and test image use the inverse of the prompt's alpha, e.g. prompt 200
            // gives them 55, so one set fades out as the other fades in.
            butTouch.Alpha = 255 - imgTouchToBegin.Alpha;

            imgTestKnowledge.Alpha = butTouch.Alpha;
            // Stacks the text image 50 pixels under the title and the button 50 pixels under that,
            // recomputed every frame because the title moves.
            imgTestKnowledge.Y = imgTitle.Y + imgTitle.Height + 50f;
            butTouch.Y = imgTestKnowledge.Y + imgTestKnowledge.Height + 50f;
        }

        private void prepareImage() {
            // Fades the slide from 0 to 255 over the frame-rate duration, and the title tweens run
            // over the same span from wherever the title now is.
            twImageAlpha.Begin = 0;
            twImageAlpha.End = 255;
            if(Canvas.FramesPerSecond == 0) {
                twImageAlpha.Duration = 60;
            } else {
                twImageAlpha.Duration = Canvas.FramesPerSecond;
            }

            twTitleX.Begin = imgTitle.X;
            twTitleX.End = images[imagePos].X;
            twTitleY.Begin = imgTitle.Y;
            twTitleY.End = images[imagePos].Y;
            twTitleX.Duration = twImageAlpha.Duration;
            twTitleY.Duration = twImageAlpha.Duration;

            twTouchAlpha.Begin = imgTouchToBegin.Alpha;
            // The prompt fades out on the first slide and in on every other, over half the
            // frame-rate duration, e.g. 60 fps gives 30.
            if(imagePos == 0) {
                twTouchAlpha.End = 0;
            } else {
                twTouchAlpha.End = 255;
            }
            twTouchAlpha.Duration = Canvas.FramesPerSecond / 2;
        }

        public override void Draw(int TicksSinceLastDraw) {
            //clear the drawing surface with the back color
            Canvas.Device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, Color.Black, 1f, 0);
            //Now let's start drawing!
            Canvas.Device.BeginScene();

            if(imageLastPos > -1) {
                images[imageLastPos].Image.Draw();
            }
            if(imagePos > -1) {
                images[imagePos].Image.Draw();
            }

            drawTitle();
            imgTestKnowledge.Draw();
            butTouch.Draw();

            imgTouchToBegin.Draw();

            Program.Basics.DrawDebugText();

            //done drawing, end scene
            Canvas.Device.EndScene();
            //put results on screen
            Canvas.Present();
        }

        public override void MouseDown(object eventSender, System.Windows.Forms.MouseEventArgs eventArgs) {
            // Shows the button's second image, the one loaded from TouchToBeginDown.png.
            butTouch.Selected = 1;
        }

        public override void MouseUp(object eventSender, System.Windows.Forms.MouseEventArgs eventArgs) {
            // No hit test is made: any mouse release prepares the game script and makes it the
            // canvas script.
            Program.Res.scrGame.Prepare();
            Canvas.Script = Program.Res.scrGame;
        }

        public override void TransitionIn(int TicksSinceLastDraw, ref bool Finished) {
            //clear the drawing surface with the back color
            Canvas.Device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, Color.Black, 1f, 0);
            //Now let's start drawing!
            Canvas.Device.BeginScene();

            // The game's contents are drawn first so they show behind this screen while it slides.
            Program.Res.scrGame.DrawContents(true);

            if(imageLastPos > -1) {
                images[imageLastPos].Image.Draw();
            }
            if(imagePos > -1) {
                images[imagePos].Image.Draw();
            }

            drawTitle();
            imgTestKnowledge.Draw();
            butTouch.Draw();

            imgTouchToBegin.Draw();

            Program.Basics.DrawDebugText();

            //done drawing, end scene
            Canvas.Device.EndScene();
            //put results on screen
            Canvas.Present();

            Finished = twY.Finished;
        }

        public override void BeginTransitionOut() {
            // Runs twY back from its current value; the current slide fades, the title returns
            // below the screen and the prompt hides, all over the same duration.
            twY.ReverseFromHere();

            twImageAlpha.Begin = twImageAlpha.Value;
            twImageAlpha.End = 0;
            twImageAlpha.Duration = twY.Duration;

            twTitleY.Begin = twTitleY.Value;
            twTitleY.End = Program.WinHeight + images[0].Y;
            twTitleY.Duration = twY.Duration;

            twTouchAlpha.Begin = imgTouchToBegin.Alpha;
            twTouchAlpha.End = 0;
            twTouchAlpha.Duration = twY.Duration;

            transitioning = true;
        }

        public override void TransitionOut(int TicksSinceLastDraw, ref bool Finished) {
            //clear the drawing surface with the back color
            Canvas.Device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, Color.Black, 1f, 0);
            //Now let's start drawing!
            Canvas.Device.BeginScene();

            Program.Res.scrGame.DrawContents(false);

            if(imageLastPos > -1) {
                images[imageLastPos].Image.Draw();
            }
            if(imagePos > -1) {
                images[imagePos].Image.Draw();
            }

            drawTitle();
            imgTestKnowledge.Draw();
            butTouch.Draw();

            imgTouchToBegin.Draw();

            Program.Basics.DrawDebugText();

            //done drawing, end scene
            Canvas.Device.EndScene();
            //put results on screen
            Canvas.Present();

            Finished = twY.Finished;
        }

        private void drawTitle() {
            // The title is drawn through Draw(2) with a black tint at alpha 128, then drawn in
            // white on top, and its colour is left white.
            imgTitle.Color = Color.FromArgb(128, 0, 0, 0);
            imgTitle.Draw(2);
            imgTitle.Color = Color.White;
            imgTitle.Draw();
        }
    }
}
