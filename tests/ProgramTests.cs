using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorvoVex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgramTests
{
    [Fact]
    public void StartsAfterTheDelayOnTheAttractScreenAndEscapeEndsCleanly()
    {
        string countdown = null;
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Kiosk.Run(() =>
            {
                if (Program.Canvas == null)
                {
                    if (Program.Wall != null && countdown == null && Kiosk.Field<Label>(Program.Wall, "lblStatus").Text != "")
                        countdown = Kiosk.Field<Label>(Program.Wall, "lblStatus").Text;
                    return false;
                }
                if (!Kiosk.OnAttract) return false;
                // Config.ini read through the kernel32 stand-in
                Assert.Equal(60f, Program.Canvas.TimeoutInterval);
                Assert.False(Program.Basics.InDebugMode);
                Assert.True(Program.CursorVisible);
                Assert.Same(Program.Res.scrAttract, Program.Canvas.ScriptManager.Script("Attract"));
                Assert.Same(Program.Res.scrGame, Program.Canvas.ScriptManager.Script("game"));
                return true;
            }, "x");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Matches("^Application will start in 1[01] seconds$", countdown);
        Assert.Null(Program.Res);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void ARoundIsPlayedScoredAndDealtAgain()
    {
        int phase = 0, answered = 0;
        clsGameCard card = null;
        bool[] columns = new bool[6];
        Kiosk.Run(() =>
        {
            clsGame game = Kiosk.Game;
            switch (phase)
            {
                case 0:
                    if (!Kiosk.OnAttract) return false;
                    Kiosk.Touch(960, 540);
                    phase = 1;
                    break;
                case 1:
                    if (!Kiosk.CardsDealt || Kiosk.GameFlag("answerVisible")) return false;
                    // pick up whichever card is on top at the last unanswered card's centre, drop it on the hot spot
                    foreach (clsGameCard c in game.Cards)
                        if (c.Answer == clsGameCard.AnswerStates.Unselected) card = c;
                    Kiosk.Down(card.X, card.Y);
                    card = game.SelectedCard;
                    if (card == null) return false;
                    Kiosk.Move(game.HotSpot.X + 200, game.HotSpot.Y + 200);
                    Kiosk.Up(game.HotSpot.X + 200, game.HotSpot.Y + 200);
                    phase = 2;
                    break;
                case 2:
                    if (!Kiosk.GameFlag("buttonsVisible")) return false;
                    Assert.Equal(clsGameCard.Sides.Back, card.Side);
                    foreach (clsGameCard c in game.Cards)
                        if (c != card && c.Answer == clsGameCard.AnswerStates.Unselected)
                        {
                            Assert.Equal(clsGameCard.States.Inactive, c.State);
                            Assert.Equal(c.X, Kiosk.Field<dxImageViewer>(c, "imgFrontDim").X);
                        }
                    // seven right answers and three wrong
                    bool choice = answered < 7 ? card.Correct : !card.Correct;
                    Kiosk.Press(Kiosk.Field<clsRoundedButton>(Program.Res.scrGame, choice ? "butTrue" : "butFalse"));
                    if (answered < 7) columns[card.Column] = true;
                    Assert.Equal(answered < 7 ? clsGameCard.AnswerStates.Correct : clsGameCard.AnswerStates.Incorrect, card.Answer);
                    // the last card answered, though cards of higher index were answered right before it
                    Assert.Equal(answered < 7, game.LastCardCorrect());
                    Assert.Equal(columns, Kiosk.Lights);
                    Assert.True(Kiosk.GameFlag("answerVisible"));
                    Kiosk.Touch(10, 10);
                    Assert.Equal(-1, game.Selected);
                    answered++;
                    phase = answered < clsGame.CardCount ? 1 : 3;
                    break;
                case 3:
                    Assert.True(Kiosk.GameFlag("scoreVisible"));
                    Assert.Equal(7, game.Score());
                    Assert.Equal("7", Kiosk.Field<dxTextEx>(Kiosk.Field<clsScoreCard>(Program.Res.scrGame, "scoreCard"), "txtScore").Text);
                    Assert.True(Program.Res.audHighScore.IsPlaying);
                    Kiosk.Press(Kiosk.Field<clsRoundedButton>(Kiosk.Field<clsScoreCard>(Program.Res.scrGame, "scoreCard"), "butPlayAgain"));
                    phase = 4;
                    break;
                case 4:
                    // a new round is dealt
                    if (Kiosk.GameFlag("scoreVisible") || game.AllQuestionsAnswered() || !game.CardsDealt()) return false;
                    Assert.Equal(new bool[6], Kiosk.Lights);
                    Assert.True(Program.Res.audWait.IsPlaying);
                    return true;
            }
            return false;
        });
    }

    [Fact]
    public void ACardDroppedOutsideTheHotSpotGoesBack()
    {
        clsGameCard card = null;
        bool touched = false;
        Kiosk.Run(() =>
        {
            if (!Kiosk.Dealt(ref touched)) return false;
            clsGame game = Kiosk.Game;
            if (card == null)
            {
                card = game.Cards[9];
                Kiosk.Down(card.X, card.Y);
                card = game.SelectedCard;
                Kiosk.Move(game.HotSpot.X - 100, 1000);
                Kiosk.Up(game.HotSpot.X - 100, 1000);
                return false;
            }
            Assert.Equal(card.SourceX, card.X);
            Assert.Equal(card.SourceY, card.Y);
            foreach (clsGameCard c in game.Cards)
                Assert.Equal(clsGameCard.States.Active, c.State);
            Assert.False(Kiosk.GameFlag("buttonsVisible"));
            return true;
        });
    }

    [Theory]
    [InlineData(6, false)]
    [InlineData(7, true)]
    public void TheScoreCardPraisesSevenOrMore(int score, bool high)
    {
        Kiosk.Run(() =>
        {
            clsScoreCard scoreCard = Kiosk.Field<clsScoreCard>(Program.Res.scrGame, "scoreCard");
            scoreCard.Configure(score, clsGame.CardCount);
            Assert.Equal(high, Kiosk.Field<dxImageViewer>(scoreCard, "imgGeorgeHigh").Visible);
            Assert.Equal(!high, Kiosk.Field<dxImageViewer>(scoreCard, "imgGeorgeLow").Visible);
            Assert.Equal(high, Program.Res.audHighScore.IsPlaying);
            Assert.Equal(!high, Program.Res.audLowScore.IsPlaying);
            return true;
        });
    }

    [Fact]
    public void IdlingPastTheTimeoutReturnsToTheAttractScreen()
    {
        bool touched = false, idle = false;
        Kiosk.Run(() =>
        {
            if (!idle && Kiosk.Dealt(ref touched))
            {
                Program.Canvas.TimeoutInterval = 1;
                idle = true;
            }
            return idle && Kiosk.OnAttract;
        });
    }

    [Fact]
    public void KeysShowAndHideTheLightsAndGoToTheAttractScreen()
    {
        bool touched = false, pressed = false;
        Kiosk.Run(() =>
        {
            if (!pressed && Kiosk.Dealt(ref touched))
            {
                Kiosk.Key(Keys.F5);
                Assert.DoesNotContain(false, Kiosk.Lights);
                Kiosk.Key(Keys.F6);
                Assert.DoesNotContain(true, Kiosk.Lights);
                Kiosk.Key(Keys.F1);
                pressed = true;
            }
            return pressed && Kiosk.OnAttract;
        });
    }

    [Fact]
    public void TheDebugOverlayShowsInAScreenShotOfTheWall()
    {
        string capture = Path.Combine(Application.StartupPath, "Capture");
        if (Directory.Exists(capture)) Directory.Delete(capture, true);
        int frames = 0;
        Kiosk.Run(() =>
        {
            if (!Kiosk.OnAttract) return false;
            if (++frames == 20)
            {
                Assert.True(Program.Canvas.CaptureScreenShot());
                Program.Basics.InDebugMode = true;
            }
            if (frames < 40) return false;
            Assert.True(Program.Canvas.CaptureScreenShot());
            return true;
        });
        using (Bitmap plain = new Bitmap(Path.Combine(capture, "0_0000.jpg")))
        using (Bitmap debug = new Bitmap(Path.Combine(capture, "0_0001.jpg")))
        {
            Assert.Equal(new Size(Program.WinWidth, Program.WinHeight), debug.Size);
            Assert.True(Brightest(debug) > 200);
            Assert.True(Brightest(plain) < 150);
        }
        Directory.Delete(capture, true);
    }

    // The brightest pixel where the debug text goes
    static int Brightest(Bitmap b)
    {
        int Result = 0;
        for (int y = 10; y < 30; y++)
            for (int x = 10; x < 100; x++)
                Result = Math.Max(Result, b.GetPixel(x, y).G);
        return Result;
    }
}
