using System;
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxTextFormatted word-wraps its text to Width in one style and draws the lines (dxTextLine)
/// aligned left, centred or right. A new line in the text starts a new paragraph.
/// </summary>
public class dxTextFormatted
{
    public enum VerticalAlignments
    {
        Top,
        Middle,
        Bottom
    }

    public string Text = "";
    public int Width;
    public bool ConsistentLeading = true;
    public VerticalAlignments VerticalAlignment = VerticalAlignments.Top;

    protected Device hDevice;
    dxTextStyle style = new dxTextStyle();
    List<dxTextLine> lines = new List<dxTextLine>();
    int spaceWidth;
    int lineHeight;

    public dxTextFormatted(Device Device)
    {
        hDevice = Device;
    }

    public virtual void Dispose()
    {
        Clear();
        hDevice = null;
    }

    void Clear()
    {
        foreach (dxTextLine line in lines)
            line.Dispose();
        lines.Clear();
    }

    public dxTextStyle Style
    {
        get { return style; }
    }

    public int SpaceWidth
    {
        get { return spaceWidth; }
    }

    public int LineHeight
    {
        get { return lineHeight; }
    }

    public List<dxTextLine> Lines
    {
        get { return lines; }
    }

    public int Height
    {
        get
        {
            int Result = 0;
            foreach (dxTextLine line in lines)
                Result += LineStep(line);
            return Result;
        }
    }

    int LineStep(dxTextLine line)
    {
        return (int)((ConsistentLeading ? lineHeight : line.Height) * style.Leading);
    }

    dxText NewText(string Text)
    {
        dxText Result = new dxText(hDevice);
        Result.Style.Copy(style);
        Result.Style.Alignment = dxTextStyle.AlignmentMode.Left;
        Result.Text = Text;
        Result.Create();
        return Result;
    }

    /// <summary>
    /// Break the text into lines no wider than Width
    /// </summary>
    public void Configure()
    {
        Clear();

        dxText probe = NewText("x x");
        spaceWidth = probe.Width;
        lineHeight = probe.Size.Height;
        probe.Text = "xx";
        spaceWidth -= probe.Width;
        probe.Dispose();

        foreach (string paragraph in Text.Replace("\r", "").Split('\n'))
        {
            dxTextLine line = new dxTextLine(this, hDevice);
            lines.Add(line);
            string[] words = paragraph.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                dxText word = NewText(i < words.Length - 1 ? words[i] + " " : words[i]);
                if (i > 0 && line.Width + spaceWidth + word.Width > Width)
                {
                    line = new dxTextLine(this, hDevice);
                    lines.Add(line);
                }
                line.Add(word);
            }
        }

        foreach (dxTextLine line in lines)
            line.Configure();
    }

    /// <summary>
    /// The left of a line, from the left of the text, for the style's alignment
    /// </summary>
    public int LineLeft(int Index)
    {
        switch (style.Alignment)
        {
            case dxTextStyle.AlignmentMode.Center:
                return (Width - lines[Index].Width) / 2;
            case dxTextStyle.AlignmentMode.Right:
                return Width - lines[Index].Width;
        }
        return 0;
    }

    public void Draw(Sprite Sprite, int X, int Y)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            lines[i].Draw(Sprite, X + LineLeft(i), Y);
            Y += LineStep(lines[i]);
        }
    }
}
