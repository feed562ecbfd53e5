/*
 * Starts the program: it resolves the data folders from where Config.ini is found, shows the wall
 * form, reads settings, may count down a start delay, then builds the windowed DirectX canvas, the
 * database connection, the drawing helpers and the resources with their scripts. The attract
 * script is both the first script shown and the one the canvas falls back to on timeout. A render
 * loop then runs until Running is cleared or the shutdown schedule fires. After that, everything
 * is released with dependents before what they depend on, and Shutdown.Run is called last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoVex {
    static class Program {
        public static string SystemPath;
        public static string ScreenPath;
        public static string AudioPath;

        public static fmWall Wall;
        public static dxCanvas Canvas;
        public static dxBasics Basics;
        public static clsResources Res;
        public static Configuration Config;

        public static dbDispatch Dispatch;
        public static dbReader db;

        public static int WinWidth = 1920;
        public static int WinHeight = 1080;
        public static bool Running = true;
        public static bool CursorVisible = true;

        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //This gets the normalized path to sroot so data files can be easily found
            SystemPath = dxBasics.FindRootPath("Config.ini") + @"\";
            ScreenPath = SystemPath + @"Screens\";
            AudioPath = SystemPath + @"Audio\";

            Wall = new fmWall();
            Wall.Show();
            Application.DoEvents();

            Config = new Configuration();

            Config.IniFile = SystemPath + "Config.ini";
            // Section is shared state on the one Config object; code that reads other sections
            // sets it back to "Settings" afterwards, as scrAttract.LoadGraphics does.
            Config.Section = "Settings";
            CursorVisible = Config.ReadLogical("ShowMouse", CursorVisible);

            //Check for shutdown/restart map requests
            Shutdown.InitTimes(Config.ReadString("ShutdownTime"), Config.ReadString("RestartTime"));

            if(args.Length > 0) {
                if(args[0].ToLower() != "i") { //Test for screensaver
                    // DelayStart is in seconds (default 60) and is turned into milliseconds; the
                    // posted value is whole seconds left plus one, e.g. 59,500 ms left shows 60
                    // and 400 ms left shows 1, so 0 is never posted.
                    int timer = Config.ReadNumber("DelayStart", 60) * 1000;
                    int start = Environment.TickCount;
                    int theTime;
                    while(start + timer > Environment.TickCount) {
                        theTime = timer - (Environment.TickCount - start);

                        theTime /= 1000;

                        Wall.PostDelay(theTime + 1);
                        Application.DoEvents();
                    }
                    Wall.ClearDelay();
                }
            }

            Canvas = new dxCanvas();
            Canvas.Owner = Wall;
            Canvas.Windowed = true;
            Canvas.Width = WinWidth;
            Canvas.Height = WinHeight;

            // If the device cannot be created, the two objects built so far are released and Main
            // returns before the database or resources exist.
            if(!Canvas.Create()) {
                System.Windows.Forms.MessageBox.Show("Could not initialize DirectX.", "Bellanex Everywhere");
                Canvas.Dispose();
                Wall.Dispose();
                return;
            }

            Dispatch = new dbDispatch();
            Dispatch.ConnectionType = dbDispatch.ConnectionTypes.Access;
            Dispatch.DataPath = SystemPath + @"Data\";
            Dispatch.Add("TorvoVex.mdb");
            Dispatch.Connect();

            db = new dbReader(Dispatch);

            Basics = new dxBasics(Canvas, ScreenPath);
            Basics.DebugColor = Color.White;
            Basics.InDebugMode = Config.ReadLogical("Debug", Basics.InDebugMode);
            Res = new clsResources(Canvas);
            Res.LoadScripts();
            // The attract screen is both the timeout target and the starting script; Timeout
            // defaults to 120.
            Canvas.TimeoutScript = Res.scrAttract;
            Canvas.TimeoutInterval = Config.ReadNumber("Timeout", 120);
            Canvas.Script = Res.scrAttract;

            if(Program.CursorVisible == false) {
                System.Windows.Forms.Cursor.Hide();
            }

            // Each pass renders a frame, pumps window messages, leaves the loop when the shutdown
            // schedule says so, then lets the resources run their periodic check.
            while(Running) {
                Canvas.Render();
                Application.DoEvents();

                if(Shutdown.Check() == true) {
                    break;
                }

                Program.Res.Check();
            }

            // The reader is released before the dispatcher it was built on, and the resources and
            // helpers before the canvas whose device they use.
            db.Dispose();
            Dispatch.Dispose();
            db = null;
            Dispatch = null;

            Res.Dispose();
            Basics.Dispose();
            Canvas.Dispose();
            Wall.Dispose();

            Res = null;
            Basics = null;
            Canvas = null;
            Wall = null;

            Shutdown.Run();
        }
    }
}
