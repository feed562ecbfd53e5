using System;
using System.Drawing;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxBasics holds the small drawing and utility routines that every screen shares:
/// the data folder search, random orders, filled rectangles and the debug overlay.
/// </summary>
public class dxBasics
{
    public Color DebugColor = Color.White;
    public bool InDebugMode;

    dxCanvas canvas;
    Random rnd = new Random();
    Line line;
    dxTextEx txtDebug;

    public dxBasics(dxCanvas Canvas, string ScreenPath)
    {
        canvas = Canvas;
        line = new Line(canvas.Device);
        txtDebug = new dxTextEx(canvas.Device);
        txtDebug.Style.Size = 20;
        txtDebug.Scale = 1;
        txtDebug.Left = 10;
        txtDebug.Top = 10;
        txtDebug.Create();
    }

    public void Dispose()
    {
        line.Dispose();
        txtDebug.Dispose();
        line = null;
        txtDebug = null;
        canvas = null;
    }

    /// <summary>
    /// Return the folder that holds FileName: the folder of the program or one above it, or a folder
    /// named sroot in one of them. Returns "" when there is none.
    /// </summary>
    public static string FindRootPath(string FileName)
    {
        DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (dir != null)
        {
            if (File.Exists(Path.Combine(dir.FullName, FileName)))
                return dir.FullName;
            if (File.Exists(Path.Combine(Path.Combine(dir.FullName, "sroot"), FileName)))
                return Path.Combine(dir.FullName, "sroot");
            dir = dir.Parent;
        }
        return "";
    }

    /// <summary>
    /// Fill the array with a random order of 0 to its length - 1
    /// </summary>
    public void FillRandomArray(int[] Values)
    {
        for (int i = 0; i < Values.Length; i++)
            Values[i] = i;
        for (int i = Values.Length - 1; i > 0; i--)
        {
            int j = rnd.Next(i + 1);
            int t = Values[i];
            Values[i] = Values[j];
            Values[j] = t;
        }
    }

    public void DrawRectangle(float X, float Y, float Width, float Height, Color Color)
    {
        line.Width = Height;
        line.Begin();
        line.Draw(new Vector2[] { new Vector2(X, Y + Height / 2), new Vector2(X + Width, Y + Height / 2) }, Color);
        line.End();
    }

    /// <summary>
    /// Show the frame rate and the current screen when in debug mode
    /// </summary>
    public void DrawDebugText()
    {
        if (!InDebugMode)
            return;
        txtDebug.Style.Color = DebugColor;
        txtDebug.Text = "FPS: " + canvas.FramesPerSecond + "  Screen: " + (canvas.Script == null ? "" : canvas.Script.Name);
        txtDebug.Draw();
    }
}
