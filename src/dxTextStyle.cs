using System;
using System.Drawing;

/// <summary>
/// dxTextStyle describes how a run of text looks: font, size, weight, colour, shadow, leading and alignment.
/// </summary>
public class dxTextStyle
{
    public enum AlignmentMode
    {
        Left,
        Center,
        Right
    }

    public string Name = "Arial";
    public float Size = 24;
    public bool Bold;
    public Color Color = Color.White;
    public bool Shadow;
    public float Leading = 1.0f;
    public AlignmentMode Alignment = AlignmentMode.Left;

    public int Alpha
    {
        get { return Color.A; }
        set { Color = Color.FromArgb(value, Color.R, Color.G, Color.B); }
    }

    public void Copy(dxTextStyle Style)
    {
        Name = Style.Name;
        Size = Style.Size;
        Bold = Style.Bold;
        Color = Style.Color;
        Shadow = Style.Shadow;
        Leading = Style.Leading;
        Alignment = Style.Alignment;
    }
}
