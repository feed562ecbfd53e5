/*
 * Turns a text label into a clickable button. MouseDown arms it when the point is inside the label
 * plus Padding, and Draw adds a faint white highlight while it is armed. MouseUp reports a click
 * only if the press and the release both hit, and it always disarms the button.
 */
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Windows.Forms;


class clsTextButton : dxTextEx
{
    bool mouseIsDown;

    public int Padding = 10;

    public clsTextButton(Device Device)
        : base(Device)
    {
    }

    public override void Draw()
    {
        // The highlight box extends a fixed 10 pixels on each side and 5 above and below,
        // regardless of Padding.
        if (mouseIsDown)
            TorvoVex.Program.Basics.DrawRectangle(Left - 10, Top - 5, (int)(Width + 20), (int)(Height + 10), Color.FromArgb(32, 255, 255, 255));
        base.Draw();
    }

    public bool Hit(MouseEventArgs e)
    {
        // For example, with Left 100, Width 50 and Padding 10, x values from 90 up to, but not
        // including, 160 count as a hit.
        if (e.X >= Left - Padding && e.X < Left + Width + Padding && e.Y >= Top - Padding && e.Y < Top + Height + Padding)
            return true;
        return false;
    }

    public bool MouseDown(MouseEventArgs e)
    {
        bool Result = false;
        if (Hit(e))
        {
            mouseIsDown = true;
            Result = true;
        }
        return Result;
    }

    public bool MouseUp(MouseEventArgs e)
    {
        bool Result = false;
        // A release inside the area counts only if the press was also inside; a release outside
        // still clears the press below.
        if (Hit(e))
            Result = mouseIsDown;
        mouseIsDown = false;
        return Result;
    }
}
