using System;
using System.Drawing;

/// <summary>
/// A HotSpot represents a location on the display device that can respond to a mouse action.
/// It is up to the api-user to create and manage these HotSpots.
/// </summary>
public class HotSpot
{
    public Rectangle Rectangle;
    public int ID = -1;
    public string Tag;
    public int Flag;
    public bool Enabled = true;
    public bool Selected = false;

    /// <summary>
    /// ID stays -1 unless the five-argument constructor is used.
    /// </summary>
    public HotSpot()
    {
        Rectangle = new Rectangle(0, 0, 0, 0);
    }

    public HotSpot(int X, int Y, int W, int H)
    {
        Rectangle = new Rectangle(X, Y, W, H);
    }

    public HotSpot(int X, int Y, int W, int H, int HotSpotID)
    {
        Rectangle = new Rectangle(X, Y, W, H);
        ID = HotSpotID;
    }

    public bool MouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        if (Rectangle.Contains(e.X, e.Y))
        {
            Selected = true;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Selected is cleared only when the button is released inside the rectangle. A release
    /// elsewhere leaves it set.
    /// </summary>
    public bool MouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        if (Rectangle.Contains(e.X, e.Y))
        {
            Selected = false;
            return true;
        }
        else
            return false;
    }
}
