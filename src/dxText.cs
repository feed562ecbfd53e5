using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxText is one run of text in one style, drawn with a D3DX font through a sprite.
/// A dxText with a Flag and no font stands for a blank space of that width.
/// </summary>
public class dxText
{
    public string Text = "";
    public int Left;
    public int Top;
    public float Flag;
    public int Height;

    Device device;
    dxTextStyle style = new dxTextStyle();
    Microsoft.DirectX.Direct3D.Font font;
    Size size;
    string measured;

    public dxText(Device Device)
    {
        device = Device;
    }

    public void Dispose()
    {
        if (font != null)
            font.Dispose();
        font = null;
        device = null;
    }

    public dxTextStyle Style
    {
        get { return style; }
    }

    /// <summary>
    /// Make the font of the style and measure the text
    /// </summary>
    public void Create()
    {
        FontStyle fs = FontStyle.Regular;
        if (style.Bold)
            fs |= FontStyle.Bold;
        if (font != null)
            font.Dispose();
        using (System.Drawing.Font gdiFont = new System.Drawing.Font(style.Name, style.Size, fs, GraphicsUnit.Pixel))
            font = new Microsoft.DirectX.Direct3D.Font(device, gdiFont);
        Measure();
    }

    void Measure()
    {
        Rectangle r = font.MeasureString(null, Text, DrawTextFormat.None, style.Color);
        size = new Size(r.Width, r.Height);
        Height = r.Height;
        measured = Text;
    }

    public Size Size
    {
        get
        {
            if (font != null && measured != Text)
                Measure();
            return size;
        }
    }

    public int Width
    {
        get { return Size.Width; }
    }

    public void Draw(Sprite Sprite)
    {
        if (font == null)
            return;
        if (style.Shadow)
            font.DrawText(Sprite, Text, Left + 2, Top + 2, Color.FromArgb(style.Alpha / 2, 0, 0, 0));
        font.DrawText(Sprite, Text, Left, Top, style.Color);
    }
}
