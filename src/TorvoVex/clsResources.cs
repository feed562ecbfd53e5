using System;

namespace TorvoVex
{
    class clsResources
    {
        public scrAttract scrAttract;
        public scrGame scrGame;
        public dxImage imgButtonBackground;
        public dxAudio audHighScore;
        public dxAudio audLowScore;
        public dxAudio audWait;
        public clsRelayControl Relay;
        public bool NewRound;

        dxCanvas canvas;

        public clsResources(dxCanvas Canvas)
        {
            canvas = Canvas;

            imgButtonBackground = new dxImage(canvas.Device);
            imgButtonBackground.FileName = Program.ScreenPath + "ButtonBackground.png";
            imgButtonBackground.Load();
            imgButtonBackground.Preload();

            audHighScore = new dxAudio(Program.Wall.Handle);
            audHighScore.Load(Program.AudioPath + "HighScore.wav");
            audLowScore = new dxAudio(Program.Wall.Handle);
            audLowScore.Load(Program.AudioPath + "LowScore.wav");
            audWait = new dxAudio(Program.Wall.Handle);
            audWait.Loop = true;
            audWait.Load(Program.AudioPath + "Wait.wav");

            Relay = new clsRelayControl();
        }

        public void Dispose()
        {
            audHighScore.Dispose();
            audLowScore.Dispose();
            audWait.Dispose();
            Relay.Dispose();
            imgButtonBackground.Dispose();
            canvas = null;
        }

        public void LoadScripts()
        {
            scrAttract = new scrAttract();
            scrGame = new scrGame();
            canvas.ScriptManager.Add(scrAttract, "Attract");
            canvas.ScriptManager.Add(scrGame, "Game");
            canvas.ScriptManager.Initialize();
        }

        /// <summary>
        /// Called by the main loop between frames: starts a new round once the score card has gone
        /// </summary>
        public void Check()
        {
            if (NewRound)
            {
                NewRound = false;
                scrGame.Prepare();
            }
        }
    }
}
