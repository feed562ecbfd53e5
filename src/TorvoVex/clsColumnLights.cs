/*
 * Runs six column light images, each with its own fade tween and a count of completed fade legs.
 * Show starts one light pulsing: its alpha fades between 128 and 255, and Draw reverses the tween
 * each time a leg finishes. After nine finished legs Draw stops reversing, so the pulse ends.
 * ShowAll turns every light on at full alpha with no fade, and HideAll hides them all and clears
 * their counts. Draw must be called every frame for the fades to advance.
 */
using System;

namespace TorvoVex
{
    class clsColumnLights
    {
        struct LightControls
        {
            public dxImageViewer Light;
            public dxTween Fade;
            public int FadeCount;
        };
        LightControls[] columns;
        dxCanvas canvas;

        public clsColumnLights(dxCanvas Canvas)
        {
            canvas = Canvas;
            // There is one entry per column, and entry i loads the image file Column(i+1).png, so
            // the files are Column1 to Column6.
            columns = new LightControls[6];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i].Light = new dxImageViewer(canvas.Device);
                columns[i].Light.FileName = Program.ScreenPath + "Column" + (i + 1) + ".png";
                columns[i].Light.Load();
                columns[i].Light.Image.Preload();
                columns[i].Light.Visible = false;
                columns[i].Fade = new dxTween();
            }
            // These are fixed screen positions, set in pairs that mirror each other around the
            // middle of the screen.
            columns[0].Light.X = 22;
            columns[0].Light.Y = 40;
            columns[1].Light.X = 302;
            columns[1].Light.Y = 26;
            columns[2].Light.X = 594;
            columns[2].Light.Y = 21;
            columns[3].Light.X = 1086;
            columns[3].Light.Y = 21;
            columns[4].Light.X = 1378;
            columns[4].Light.Y = 26;
            columns[5].Light.X = 1660;
            columns[5].Light.Y = 40;
        }

        public void Dispose()
        {
            for ( int i  = 0; i < columns.Length; i++ )
            {
                columns[i].Light.Dispose();
                columns[i].Light = null;
                columns[i].Fade = null;
            }
            canvas = null;
        }

        public void Draw()
        {
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i].Light.Visible)
                {
                    // A Duration of 0 marks a light that ShowAll switched on, so its alpha stays
                    // at 255 and the tween is not touched.
                    if (columns[i].Fade.Duration > 0)
                    {
                        columns[i].Light.Alpha = (int)columns[i].Fade.Calculate();
                        if (columns[i].Fade.Finished)
                        {
                            // FadeCount counts finished legs, and the first eight finishes trigger
                            // a reversal. On the ninth finish there is no Reverse, and from then
                            // on the light keeps the tween's last value.
                            columns[i].FadeCount++;
                            if (columns[i].FadeCount < 9)
                                columns[i].Fade.Reverse();
                        }
                    }
                    columns[i].Light.Draw();
                }
            }
        }

        public void HideAll()
        {
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i].Light.Visible = false;
                // Only visibility and the count are reset, so a later Show starts a fresh pulse.
                columns[i].FadeCount = 0;
            }
        }

        public void ShowAll()
        {
            for (int i = 0; i < columns.Length; i++)
            {
                // Setting Duration to 0 makes Draw skip the fade, so the light stays at the alpha
                // set on the next line.
                columns[i].Fade.Duration = 0;
                columns[i].Light.Alpha = 255;
                columns[i].Light.Visible = true;
                 
            }
        }

        public void Show(int Position)
        {
            // A position outside 0 to 5 is ignored.
            if (Position >= 0 && Position < columns.Length)
            {
                columns[Position].Light.Visible = true;
                columns[Position].Fade.Begin = 128;
                columns[Position].Fade.End = 255;
                // The duration is half a second in frames; for example, at 60 frames per second
                // each fade leg lasts 30 frames.
                columns[Position].Fade.Duration = canvas.FramesPerSecond / 2;
                columns[Position].FadeCount = 0;
            }
        }
    }
}
