/*
 * Runs a round of ten cards: it deals them to jittered slots, lets the player drag one onto a drop
 * zone, and reads the answers for scoring. MouseDown picks a card and MouseMove drags it.
 * Releasing it inside HotSpot tweens it to the zone's centre and raises CardSelected. When that
 * tween settles the card raises SnapComplete, which this class turns into a flip, and the card's
 * FlipComplete is passed on as this class's FlipComplete. Card Answer values are only read here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Data.Common;
using System.Data.OleDb;


namespace TorvoVex
{
    class clsGame
    {
        public delegate void CardEventHandler(clsGame Game, clsGameCard Card);  //"Card" is the card that was selected or that changed state


        public const int CardCount = 10;
        /// <summary>
        /// Drop zone in screen pixels; a card counts as dropped when its centre lies inside it.
        /// </summary>
        public Rectangle HotSpot;


        private dxImage imgBorder;
        /// <summary>
        /// Slot centres: the first five are on the left of the screen, the last five on the right.
        /// </summary>
        private Point[] positions;
        private clsGameCard[] cards;
        /// <summary>
        /// order[i] is the index into positions used for card i; it is refilled on each Start.
        /// </summary>
        private int[] order;
        private dxCanvas canvas;
        private Random rnd;
        private bool dragging;
        private int offsetX;
        private int offsetY;
        /// <summary>
        /// Index of the card picked by MouseDown, or -1 before any pick; MouseUp does not clear it.
        /// </summary>
        public int Selected = -1;
        /// <summary>
        /// Card most recently dropped on HotSpot, read by LastCardCorrect.
        /// </summary>
        private int lastPlaced = -1;


        public event CardEventHandler CardSelected;
        public event CardEventHandler FlipComplete;


        public clsGame(dxCanvas Canvas)
        {
            this.canvas = Canvas;
            this.HotSpot = new Rectangle(741, 277, 440, 438);


            imgBorder = new dxImage(canvas.Device);
            imgBorder.FileName = Program.ScreenPath + @"CardBackground.png";
            imgBorder.Load();
            imgBorder.Preload();


            cards = new clsGameCard[CardCount];
            order = new int[CardCount];
            positions = new Point[CardCount];


            for (int i = 0; i < CardCount; i++)
            {
                this.cards[i] = new clsGameCard(imgBorder);
                this.cards[i].SnapComplete += clsGame_SnapComplete;
                this.cards[i].FlipComplete += clsGame_FlipComplete;
            }


            this.positions[0] = new Point(221, 312);
            this.positions[1] = new Point(459, 302);
            this.positions[2] = new Point(234, 557);
            this.positions[3] = new Point(476, 536);
            this.positions[4] = new Point(371, 738);


            this.positions[5] = new Point(1413, 325);
            this.positions[6] = new Point(1652, 350);
            this.positions[7] = new Point(1420, 557);
            this.positions[8] = new Point(1686, 573);
            this.positions[9] = new Point(1568, 743);


            rnd = new Random();
            // false puts the cards on their slots at once rather than animating them in.
            this.Start(false);
        }


        public void Dispose()
        {
            for (int i = 0; i < this.cards.Length; i++)
            {
                if (this.cards[i] != null)
                {
                    this.cards[i].SnapComplete -= clsGame_SnapComplete;
                    this.cards[i].FlipComplete -= clsGame_FlipComplete;
                    this.cards[i].Dispose();
                    this.cards[i] = null;
                }
            }
            this.imgBorder.Dispose();
            this.imgBorder = null;

            this.rnd = null;
        }


        public clsGameCard[] Cards
        {
            get { return this.cards; }
        }


        public clsGameCard SelectedCard
        {
            get { if (this.Selected > -1) return this.cards[this.Selected]; else return null; }
        }


        public void Start(bool TweenToPosition)
        {
            Program.Basics.FillRandomArray(order);
            for (int i = 0; i < CardCount; i++)
            {
                if (TweenToPosition)
                {
                    // When animating, each card starts at a random X, 100 pixels below the bottom
                    // edge, and Reset tweens it up into its slot.
                    cards[i].X = rnd.Next(Program.WinWidth);
                    cards[i].Y = Program.WinHeight + 100;
                }
                // Position is jittered by -10 to +9 pixels and rotation by -5 to +4 degrees; for
                // slot 0 at (221, 312), X lands between 211 and 230.
                cards[i].SourceX = positions[order[i]].X - 10 + rnd.Next(20);
                cards[i].SourceY = positions[order[i]].Y - 10 + rnd.Next(20);
                cards[i].SourceRotation = dxCanvas.DegreesToRadians(-5f + rnd.Next(10));
                cards[i].SourceScale = 0.55f;

                // State is reset here and Answer in Reset, so a card that was dropped or answered
                // can be picked again.
                this.cards[i].State = clsGameCard.States.Active;
                this.cards[i].Reset(TweenToPosition);
            }
        }


        public bool CardsDealt()
        {
            bool res = true;
            for (int i = 0; i < this.cards.Length; i++)
            {
                // InPosition follows the card's X tween, so this stays false until every deal
                // animation has finished.
                if (!this.cards[i].InPosition)
                {
                    res = false;
                    break;
                }
            }
            return res;
        }


        public void DrawSelectedOnly()
        {
            if (this.Selected > -1)
                this.cards[this.Selected].Draw();
        }


        public void DrawDimmed()
        {
            for (int i = 0; i < CardCount; i++)
            {
                // Ghosts are drawn at each card's source slot, not at its current position.
                this.cards[i].DrawGhost();
            }
        }


        public void Draw()
        {
            for (int i = 0; i < CardCount; i++)
            {
                // The selected card is skipped here and drawn last so it sits above the others.
                if (this.Selected != i)
                    this.cards[i].Draw();
            }

            if (this.Selected > -1)
                this.cards[this.Selected].Draw();
        }


        public bool MouseDown(MouseEventArgs e)
        {
            bool res = false;

            // Cards are tested from the highest index down, matching the draw order in which
            // higher indices cover lower ones. Only Active cards can be picked, and a card that is
            // still tweening fails Hit.
            for (int i = CardCount - 1; i >= 0; i--)
            {
                if (this.cards[i].Hit(e) && this.cards[i].State == clsGameCard.States.Active)
                {
                    this.Selected = i;
                    this.dragging = true;
                    this.cards[i].State = clsGameCard.States.Selected;

                    // Keeping the grab offset holds the same point of the card under the pointer
                    // while dragging, instead of jumping the card's centre to the pointer.
                    this.offsetX = e.X - (int)this.cards[i].X;
                    this.offsetY = e.Y - (int)this.cards[i].Y;

                    res = true;
                    break;
                }
            }
            return res;
        }


        public void MouseMove(MouseEventArgs e)
        {
            // dragging only becomes true after a successful MouseDown, so Selected is a valid
            // index here.
            if (this.dragging)
            {
                this.cards[this.Selected].X = e.X - this.offsetX;
                this.cards[this.Selected].Y = e.Y - this.offsetY;
            }
        }


        public bool MouseUp(MouseEventArgs e)
        {
            bool res = false;
            
            // The pointer must still be over the selected card. Otherwise only dragging is
            // cleared, and the card keeps its Selected state where it was released.
            if (this.Selected > -1 && this.cards[this.Selected].Hit(e))
            {
                // With HotSpot at (741, 277) sized 440 by 438, a card centre at (900, 500) counts
                // as a drop. The card then tweens to (961, 496) at scale 1 with no rotation, over
                // half of canvas.FramesPerSecond.
                if (this.HotSpot.Contains((int)this.cards[this.Selected].X, (int)this.cards[this.Selected].Y))
                {
                    this.cards[this.Selected].SnapTo(this.HotSpot.X + this.HotSpot.Width / 2,
                                                     this.HotSpot.Y + this.HotSpot.Height / 2,
                                                     1f, 0f, canvas.FramesPerSecond / 2);
                    // The dropped card keeps State Selected, so MouseDown will not pick it again
                    // until Start resets it.
                    this.lastPlaced = this.Selected;
                    if (CardSelected != null)
                        CardSelected(this, this.cards[this.Selected]);
                }
                else
                {
                    // Outside the zone the card becomes Active again and tweens back to its source
                    // slot.
                    this.cards[this.Selected].State = clsGameCard.States.Active;
                    this.cards[this.Selected].SnapToSource(canvas.FramesPerSecond / 2);
                }
                res = true;
            }

            this.dragging = false;
            return res;
        }


        public int Score()
        {
            int res = 0;

            for (int i = 0; i < CardCount; i++)
            {
                if (this.cards[i].Answer == clsGameCard.AnswerStates.Correct)
                    res++;
            }
            return res;
        }


        public bool LastCardCorrect()
        {
            bool res = false;

            if (this.lastPlaced > -1)
            {
                // A last-placed card whose Answer is still Unselected also gives false.
                switch (this.cards[this.lastPlaced].Answer)
                {
                    case clsGameCard.AnswerStates.Correct:
                        res = true;
                        break;
                    case clsGameCard.AnswerStates.Incorrect:
                        res = false;
                        break;
                }
            }
            return res;
        }


        public bool AllQuestionsAnswered()
        {
            bool res = true;

            for (int i = 0; i < CardCount; i++)
            {
                // True only once no card has Answer Unselected.
                if (this.cards[i].Answer == clsGameCard.AnswerStates.Unselected)
                {
                    res = false;
                    break;
                }
            }
            return res;
        }


        void clsGame_FlipComplete(clsGameCard Card)
        {
            if (this.FlipComplete != null)
                this.FlipComplete(this, Card);
        }


        void clsGame_SnapComplete(clsGameCard Card)
        {
            // The flip starts when the drop tween has settled. Its duration is a quarter of
            // FramesPerSecond, truncated, e.g. 15 at 60.
            Card.Flip((int)(this.canvas.FramesPerSecond *.25f));
        }
        
    }//end of class

}//end of namespace
