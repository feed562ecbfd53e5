/*
 * Holds one line of a dxTextFormatted as an ordered list of text runs and spacers, laid out left
 * to right. A Flag of 0 marks a text run, and a nonzero Flag marks a spacer whose width is Flag.
 * Configure sets each run's Left from 0, Width adds up the widths, and Height takes the tallest
 * entry. Draw lays the runs out again from X and Y, using the parent's vertical alignment and line
 * height. A run whose text ends in a space is followed by an extra Parent.SpaceWidth pixels, and
 * the line disposes every entry it holds.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;

public class dxTextLine
{
    private dxTextFormatted Parent;
    private Device hDevice;
    private List<dxText> hText = new List<dxText>();

    public dxTextLine(dxTextFormatted parent, Device device)
    {
        Parent = parent;
        hDevice = device;
    }

    public void Dispose()
    {
        int i = 0;

        if (hText.Count > 0)
        {
            for (i = 0; i <= hText.Count - 1; i++)
            {
                if (hText[i] != null)
                {
                    hText[i].Dispose();
                    hText[i] = null;
                }
            }
            hText.Clear();
        }
        hDevice = null;
    }

    public dxText Add(dxTextStyle Style, string Text)
    {
        dxText Result = new dxText(hDevice);

        Result.Style.Copy(Style);
        // Alignment is forced to left because the line positions each run itself.
        Result.Style.Alignment = dxTextStyle.AlignmentMode.Left;
        Result.Text = Text;
        Result.Create();
        hText.Add(Result);
        return Result;
    }

    public dxText Add(dxText objText)
    {
        // The line takes the object as it is, and Dispose will dispose it too.
        hText.Add(objText);
        return objText;
    }

    /// <summary>
    /// A spacer is never created or drawn. It only adds Width to the line's width and Height to the
    /// line's height.
    /// </summary>
    public void AddSpace(int Width, int Height)
    {
        dxText space = new dxText(hDevice);

        space.Flag = Width;
        space.Height = Height;
        hText.Add(space);
    }

    public void Configure()
    {
        int i;

        int Left = 0;
        if (hText.Count > 0)
        {
            for (i = 0; i < hText.Count; i++)
            {
                hText[i].Left = Left;
                if (hText[i].Flag == 0)
                {
                    // For example, "Hello " at 50 pixels and "world" at 40, with SpaceWidth 8, get
                    // Left values of 0 and 58.
                    Left += hText[i].Size.Width;
                    if (hText[i].Text.EndsWith(" "))
                    {
                        Left += Parent.SpaceWidth;
                    }
                }
                else
                    Left += (int)hText[i].Flag;
            }
        }
    }

    public int Width
    {
        get
        {
            int i;

            int Result = 0;
            if (hText.Count > 0)
            {
                for (i = 0; i < hText.Count; i++)
                {
                    if (hText[i].Flag == 0)
                    {
                        Result += hText[i].Size.Width;
                        // Width leaves out the space after the last entry, while Configure and
                        // Draw still add it. For example, "Hello " followed by "world " measures
                        // 50 + 8 + 40 = 98.
                        if (hText[i].Text.EndsWith(" ") && i < hText.Count - 1)
                        {
                            Result += Parent.SpaceWidth;
                        }
                    }
                    else
                        Result += (int)hText[i].Flag;
                }
            }
            return Result;
        }
    }

    public int Height
    {
        get
        {
            int i;
            int Result = 0;

            if (hText.Count > 0)
            {
                for (i = 0; i <= hText.Count - 1; i++)
                {
                    // Text runs are measured by Size, while spacers use the Height given to
                    // AddSpace.
                    if (hText[i].Flag == 0)
                        Result = Math.Max(Result, hText[i].Size.Height);
                    else
                        Result = Math.Max(Result, hText[i].Height);
                }
            }
            return Result;
        }
    }

    public int Alpha
    {
        set
        {
            if (value < 0)
                value = 0;
            else if (value > 255)
                value = 255;
            if (hText.Count > 0)
            {
                for (int i = 0; i < hText.Count; i++)
                {
                    // The clamped alpha goes to every entry, and the getter reads the first entry
                    // only, returning 0 for an empty line.
                    hText[i].Style.Alpha = value;
                }
            }
        }
        get
        {
            if (hText.Count > 0)
                return hText[0].Style.Alpha;
            else
                return 0;
        }
    }

    public void Draw(Sprite Sprite, int X, int Y)
    {
        int i;
        int Left = X;
        int LineHeight;

        // With ConsistentLeading, every line uses the parent's line height, so lines are spaced
        // evenly; otherwise the line uses its own tallest entry.
        if (Parent.ConsistentLeading)
            LineHeight = Parent.LineHeight;
        else
            LineHeight = Height;
        if (hText.Count > 0)
        {
            for (i = 0; i < hText.Count; i++)
            {
                hText[i].Left = Left;
                switch (Parent.VerticalAlignment)
                {
                    case dxTextFormatted.VerticalAlignments.Top:
                        hText[i].Top = Y;
                        break;
                    case dxTextFormatted.VerticalAlignments.Middle:
                        // For example, a LineHeight of 40 and a run 30 high give Top = Y + 5 for
                        // middle, and Y + 10 for bottom.
                        hText[i].Top = Y + (LineHeight - hText[i].Size.Height) / 2;
                        break;
                    case dxTextFormatted.VerticalAlignments.Bottom:
                        hText[i].Top = Y + LineHeight - hText[i].Size.Height;
                        break;
                }
                // Spacers are skipped when drawing but still move the following runs right by
                // their width.
                if (hText[i].Flag == 0)
                {
                    hText[i].Draw(Sprite);
                    Left = Left + hText[i].Size.Width;
                    if (hText[i].Text.EndsWith(" "))
                    {
                        Left += Parent.SpaceWidth;
                    }
                }
                else
                    Left += (int)hText[i].Flag;
            }
        }
    }
}
