using System;
using System.Reflection;
using System.Windows.Forms;
using TorvoVex;

// Starts the program the way a user does (Program.Main) and drives it between frames, from a timer on
// the program's own thread, until the step says it is done; then presses Escape.
static class Kiosk
{
    public static void Run(Func<bool> step, params string[] args)
    {
        Exception failure = null;
        bool busy = false, done = false;
        int start = Environment.TickCount;
        Timer timer = new Timer();
        timer.Interval = 20;
        timer.Tick += delegate
        {
            if (busy || done) return;
            busy = true;
            try
            {
                if (Environment.TickCount - start > 90000) throw new TimeoutException("the program did not get there");
                done = step();
            }
            catch (Exception e)
            {
                failure = e;
                done = true;
            }
            if (done) Key(Keys.Escape);
            busy = false;
        };
        timer.Start();
        Program.Running = true;
        typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args.Length > 0 ? args : new[] { "i" } });
        timer.Dispose();
        if (failure != null) throw new Exception("step failed", failure);
    }

    public static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    public static void Key(Keys key)
    {
        typeof(fmWall).GetMethod("fmWall_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Program.Wall, new object[] { Program.Wall, new KeyEventArgs(key) });
    }

    static MouseEventArgs At(float x, float y)
    {
        return new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0);
    }

    public static void Down(float x, float y) { Program.Canvas.MouseDown(Program.Wall, At(x, y)); }
    public static void Move(float x, float y) { Program.Canvas.MouseMove(Program.Wall, At(x, y)); }
    public static void Up(float x, float y) { Program.Canvas.MouseUp(Program.Wall, At(x, y)); }

    public static void Touch(float x, float y)
    {
        Down(x, y);
        Up(x, y);
    }

    public static void Press(clsRoundedButton button)
    {
        Touch(button.X + button.Width / 2, button.Y + button.Height / 2);
    }

    // The attract screen is up, and the frame rate that the game's animations are timed by has been measured
    public static bool OnAttract
    {
        get { return Program.Canvas != null && Program.Res != null && Program.Canvas.Script == Program.Res.scrAttract && Program.Canvas.FramesPerSecond >= 8; }
    }

    // The game screen is up and its cards have arrived at their places
    public static bool CardsDealt
    {
        get { return Program.Canvas.Script == Program.Res.scrGame && Game.CardsDealt(); }
    }

    // Touches the attract screen once, then tells when the cards are dealt
    public static bool Dealt(ref bool touched)
    {
        if (!touched && OnAttract)
        {
            Touch(960, 540);
            touched = true;
        }
        return touched && CardsDealt;
    }

    public static clsGame Game { get { return Field<clsGame>(Program.Res.scrGame, "game"); } }
    public static bool GameFlag(string name) { return Field<bool>(Program.Res.scrGame, name); }

    public static bool[] Lights
    {
        get
        {
            Array columns = Field<Array>(Field<clsColumnLights>(Program.Res.scrGame, "lights"), "columns");
            bool[] Result = new bool[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                Result[i] = Field<dxImageViewer>(columns.GetValue(i), "Light").Visible;
            return Result;
        }
    }
}
