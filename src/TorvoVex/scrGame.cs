using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoVex {
    internal class scrGame : dxScript {
        bool loaded = false;
        bool buttonsVisible = false;
        bool answerVisible = false;
        bool scoreVisible = false;
        bool cardPlaced = false;
        dxImageViewer imgBackground;
        clsGame game;
        clsColumnLights lights;
        clsScoreCard scoreCard;
        clsRoundedButton butTrue;
        clsRoundedButton butFalse;
        dxTextEx txtCaption;
        dxTextFormattedEx txtDescription;

        // Public Overrides:
        public override void Dispose() {
            if(loaded == false) { return; }

            game.CardSelected -= game_CardSelected;
            game.FlipComplete -= game_FlipComplete;
            scoreCard.Finished -= scoreCard_Finished;

            imgBackground.Dispose();
            game.Dispose();
            lights.Dispose();
            scoreCard.Dispose();
            butTrue.Dispose();
            butFalse.Dispose();
            txtCaption.Dispose();
            txtDescription.Dispose();
            imgBackground = null;
            game = null;
            lights = null;
            scoreCard = null;
            butTrue = null;
            butFalse = null;
            txtCaption = null;
            txtDescription = null;

            loaded = false;
        }

        public override void LoadGraphics() {
            imgBackground = new dxImageViewer(Canvas.Device);
            imgBackground.FileName = Program.ScreenPath + "GameBackground.png";
            imgBackground.Load();
            imgBackground.Image.Preload();

            lights = new clsColumnLights(Canvas);

            game = new clsGame(Canvas);
            game.CardSelected += game_CardSelected;
            game.FlipComplete += game_FlipComplete;

            //Cards
            int i = 0;
            Program.db.Open("SELECT * FROM Cards");
            while(i < clsGame.CardCount && Program.db.Read()) {
                clsGameCard card = game.Cards[i];
                card.Front = Program.ScreenPath + @"Cards\" + Program.db.ReadString("Front");
                card.FrontDimmed = Program.ScreenPath + @"Cards\" + Program.db.ReadString("FrontDimmed");
                card.Back = Program.ScreenPath + @"Cards\" + Program.db.ReadString("Back");
                card.Detail = Program.ScreenPath + @"Cards\" + Program.db.ReadString("Detail");
                card.Caption = Program.db.ReadString("Caption");
                card.Description = Program.db.ReadString("Description");
                card.Correct = Program.db.ReadLogical("Correct");
                card.Column = Program.db.ReadNumber("Column");
                card.Address = (byte)Program.db.ReadNumber("Address");
                card.Relay = (byte)Program.db.ReadNumber("Relay");
                i++;
            }
            Program.db.Close();

            scoreCard = new clsScoreCard(Canvas.Device);
            scoreCard.Finished += scoreCard_Finished;

            butTrue = new clsRoundedButton(Program.Res.imgButtonBackground);
            butTrue.Text = "TRUE";
            butTrue.Configure();
            butFalse = new clsRoundedButton(Program.Res.imgButtonBackground);
            butFalse.Text = "FALSE";
            butFalse.Configure();
            butFalse.ReverseColors();
            butTrue.X = game.HotSpot.X + game.HotSpot.Width / 2 - 20 - butTrue.Width;
            butFalse.X = game.HotSpot.X + game.HotSpot.Width / 2 + 20;
            butTrue.Y = game.HotSpot.Bottom + 30;
            butFalse.Y = butTrue.Y;

            //Answer
            txtCaption = new dxTextEx(Canvas.Device);
            txtCaption.Style.Name = "Whitney-Black";
            txtCaption.Style.Size = 56;
            txtCaption.Style.Bold = true;
            txtCaption.Style.Color = Color.FromArgb(235, 110, 31);
            txtCaption.Create();

            txtDescription = new dxTextFormattedEx(Canvas.Device);
            txtDescription.Style.Name = "Whitney-Medium";
            txtDescription.Style.Size = 40;
            txtDescription.Style.Color = Color.White;
            txtDescription.Style.Leading = 1.2f;
            txtDescription.Style.Alignment = dxTextStyle.AlignmentMode.Center;
            txtDescription.Width = (int)(1000 / txtDescription.ScaleX);

            loaded = true;
        }

        /// <summary>
        /// Deal a new round
        /// </summary>
        public void Prepare() {
            game.Selected = -1;
            game.Start(true);
            lights.HideAll();
            Program.Res.Relay.RelayAllOff(0);
            Program.Res.Relay.RelayAllOff(1);
            buttonsVisible = false;
            answerVisible = false;
            scoreVisible = false;
            cardPlaced = false;
        }

        public void ShowLights() {
            lights.ShowAll();
            for(int i = 0; i < clsGame.CardCount; i++) {
                Program.Res.Relay.RelayOn(game.Cards[i].Address, game.Cards[i].Relay);
            }
        }

        public void HideLights() {
            lights.HideAll();
            Program.Res.Relay.RelayAllOff(0);
            Program.Res.Relay.RelayAllOff(1);
        }

        public override void Start() {
            Program.Res.audWait.Play();
        }

        public override void Stop() {
            Program.Res.audWait.Stop();
        }

        /// <summary>
        /// The game under the attract slides: the cards dimmed at their places, or as played
        /// </summary>
        public void DrawContents(bool Dimmed) {
            imgBackground.Draw();
            lights.Draw();
            if(Dimmed) {
                game.DrawDimmed();
            } else {
                game.Draw();
            }
        }

        public override void Draw(int TicksSinceLastDraw) {
            //clear the drawing surface with the back color
            Canvas.Device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, Color.Black, 1f, 0);
            //Now let's start drawing!
            Canvas.Device.BeginScene();

            DrawContents(false);

            if(buttonsVisible) {
                butTrue.Draw();
                butFalse.Draw();
            }

            if(answerVisible) {
                clsGameCard card = game.SelectedCard;
                Program.Basics.DrawRectangle(0, 0, Program.WinWidth, Program.WinHeight, Color.FromArgb(192, 0, 0, 0));
                card.DetailImage.X = (Program.WinWidth - card.DetailImage.Width) / 2;
                card.DetailImage.Y = 100;
                card.DetailImage.Draw();
                txtCaption.Top = card.DetailImage.Y + card.DetailImage.Height + 30;
                txtCaption.Draw();
                txtDescription.Top = txtCaption.Top + txtCaption.Height + 20;
                txtDescription.Draw();
            }

            if(scoreVisible) {
                scoreCard.Draw();
            }

            Program.Basics.DrawDebugText();

            //done drawing, end scene
            Canvas.Device.EndScene();
            //put results on screen
            Canvas.Present();
        }

        public override void MouseDown(object eventSender, MouseEventArgs eventArgs) {
            if(scoreVisible) {
                scoreCard.MouseDown(eventArgs);
            } else if(buttonsVisible) {
                butTrue.MouseDown(eventArgs);
                butFalse.MouseDown(eventArgs);
            } else if(!answerVisible) {
                game.MouseDown(eventArgs);
            }
        }

        public override void MouseMove(object eventSender, MouseEventArgs eventArgs) {
            game.MouseMove(eventArgs);
        }

        public override void MouseUp(object eventSender, MouseEventArgs eventArgs) {
            if(scoreVisible) {
                scoreCard.MouseUp(eventArgs);
            } else if(answerVisible) {
                closeAnswer();
            } else if(buttonsVisible) {
                if(butTrue.MouseUp(eventArgs)) {
                    answer(true);
                } else if(butFalse.MouseUp(eventArgs)) {
                    answer(false);
                }
            } else if(!cardPlaced) {
                game.MouseUp(eventArgs);
            }
        }

        private void answer(bool Choice) {
            clsGameCard card = game.SelectedCard;

            if(Choice == card.Correct) {
                card.Answer = clsGameCard.AnswerStates.Correct;
                lights.Show(card.Column);
                Program.Res.Relay.RelayOn(card.Address, card.Relay);
            } else {
                card.Answer = clsGameCard.AnswerStates.Incorrect;
            }

            txtCaption.Text = card.Caption;
            txtCaption.Left = (Program.WinWidth - txtCaption.Width) / 2;
            txtDescription.Text = card.Description;
            txtDescription.Configure();
            txtDescription.Left = (Program.WinWidth - txtDescription.ScaleWidth) / 2;

            buttonsVisible = false;
            answerVisible = true;
        }

        private void closeAnswer() {
            answerVisible = false;
            cardPlaced = false;
            for(int i = 0; i < clsGame.CardCount; i++) {
                if(game.Cards[i].Answer == clsGameCard.AnswerStates.Unselected) {
                    game.Cards[i].State = clsGameCard.States.Active;
                }
            }
            game.Selected = -1;

            if(game.AllQuestionsAnswered()) {
                scoreCard.Configure(game.Score(), clsGame.CardCount);
                scoreVisible = true;
            }
        }

        private void game_CardSelected(clsGame Game, clsGameCard Card) {
            cardPlaced = true;
            for(int i = 0; i < clsGame.CardCount; i++) {
                if(!object.ReferenceEquals(Game.Cards[i], Card) && Game.Cards[i].Answer == clsGameCard.AnswerStates.Unselected) {
                    Game.Cards[i].State = clsGameCard.States.Inactive;
                }
            }
        }

        private void game_FlipComplete(clsGame Game, clsGameCard Card) {
            buttonsVisible = true;
        }

        private void scoreCard_Finished(clsScoreCard ScoreCard) {
            scoreVisible = false;
            Program.Res.NewRound = true;
        }
    }
}
