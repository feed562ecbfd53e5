/*
 * Draws a rectangular region of a texture as a sprite with its own position, scale, rotation,
 * offset and ARGB tint, and tests whether mouse points fall on it. Each instance owns a Sprite
 * created on the texture's device. The Draw overloads either run their own sprite batch with a
 * full transform or add to a batch the caller has already begun. MouseDown and MouseUp together
 * report a click only when both happen inside the scaled bounds.
 */
using System.Drawing;
using System.Windows;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxClipping is a graphic clipping class which provides a source rectangle, position, center
/// offset and drawing method. It keeps track of individual image Alpha settings for each image.
/// </summary>
public class dxClipping
{
    /// <summary>
    /// Region of the texture, in texels, that gets drawn.
    /// </summary>
    public Rectangle Source;
    public PointF Position;
    /// <summary>
    /// Rotation pivot, in unscaled source pixels.
    /// </summary>
    public PointF Center;
    /// <summary>
    /// Extra shift used only by the parameterless Draw; it is applied before the transform, so it
    /// is scaled and rotated with the image.
    /// </summary>
    public PointF Offset;
    public bool Visible = true;
    public float Rotation;
    public float Flag;

    Device device;
    Texture tex;
    Sprite sprite;

    float scale = 1.0f;
    public float ScaleX = 1.0f;
    public float ScaleY = 1.0f;

    /// <summary>
    /// Set by a press inside the bounds so that MouseUp can tell a click from a release whose press
    /// began elsewhere.
    /// </summary>
    bool MouseIsDown = false;

    int alpha = 255;
    public int Red = 255;
    public int Green = 255;
    public int Blue = 255;

    public dxClipping(Texture Texture)
    {
        tex = Texture;
        device = tex.Device;
        sprite = new Sprite(device);
        // Covers the whole top mip level; Position and Center stay at zero, so rotation pivots on
        // the top-left corner.
        Source = new Rectangle(0, 0, tex.GetLevelDescription(0).Width, tex.GetLevelDescription(0).Height);
    }


    public dxClipping(Texture Texture, int sX, int sY, int Width, int Height)
    {
        tex = Texture;
        device = tex.Device;
        sprite = new Sprite(device);

        Source = new Rectangle(sX, sY, Width, Height);
        Position = new PointF(0.0f, 0.0f);
        // Uses integer division, so a 101 by 50 region gets a pivot of (50, 25).
        Center = new PointF(Width / 2, Height / 2);
    }

    public dxClipping(Texture Texture, int sX, int sY, int dX, int dY, int Width, int Height)
    {
        tex = Texture;
        device = tex.Device;
        sprite = new Sprite(device);

        Source = new Rectangle(sX, sY, Width, Height);
        Position = new PointF(dX, dY);
        Center = new PointF(Width / 2, Height / 2);
    }

    /// <summary>
    /// Releases only the sprite; the texture belongs to the caller and is not disposed here.
    /// </summary>
    public void Dispose()
    {
        if (sprite != null)
            sprite.Dispose();
        tex = null;
        sprite = null;
        device = null;
    }

    public int ScaleWidth
    {
        get
        {
            // Width after scaling, truncated; for example, 100 texels with ScaleX 0.75 gives 75.
            return (int)(Source.Width * ScaleX);
        }
    }

    public int ScaleHeight
    {
        get
        {
            return (int)(Source.Height * ScaleY);
        }
    }

    public Color Color
    {
        get
        {
            // Red, Green and Blue must stay within 0 to 255, or FromArgb throws.
            return Color.FromArgb(alpha, Red, Green, Blue);
        }
        set
        {
            alpha = value.A;
            Red = value.R;
            Green = value.G;
            Blue = value.B;
        }
    }

    public bool Contains(int X, int Y)
    {
        return Contains(X, Y, 0);
    }

    /// <summary>
    /// Tests a half-open box that starts at Position and is widened by Padding on every side. For
    /// example, with Position (10, 10), ScaleWidth 50 and Padding 2, X from 8 up to 61 is accepted.
    /// </summary>
    public bool Contains(int X, int Y, int Padding)
    {
        if (X >= Position.X - Padding && X < Position.X + ScaleWidth + Padding && Y >= Position.Y - Padding && Y < Position.Y + ScaleHeight + Padding)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Shifts by half the unscaled source size, for example -50 and -25 for a 100 by 50 region.
    /// </summary>
    public void AlignToCenter()
    {
        Offset.X = -(Source.Width / 2);
        Offset.Y = -(Source.Height / 2);
    }

    public int Alpha
    {
        get
        {
            return alpha;
        }

        // Clamped to the range 0 through 255, so 300 becomes 255 and -5 becomes 0.
        set
        {
            if (value < 0)
            {
                alpha = 0;
            }
            else if (value > 255)
            {
                alpha = 255;
            }
            else
            {
                alpha = value;
            }
        }
    }

    public float Scale
    {
        get
        {
            return scale;
        }

        set
        {
            scale = value;
            ScaleX = value;
            ScaleY = value;
        }
    }

    public void Draw()
    {
        if (tex == null)
        {
            return;
        }

        if (!Visible)
        {
            return;
        }

        if (sprite == null)
        {
            sprite = new Sprite(device);
        }

        sprite.Begin(SpriteFlags.AlphaBlend);

        // Scales about the origin, rotates about Center scaled to match, then moves to Position.
        sprite.Transform = Matrix.Transformation2D(
            new Vector2(0.0f, 0.0f), 0.0f, new Vector2(ScaleX, ScaleY),
            new Vector2(Center.X * ScaleX, Center.Y * ScaleY), Rotation,
            new Vector2(Position.X, Position.Y));

        sprite.Draw(tex, Source, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(Offset.X, Offset.Y, 0.0f),
            System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue));

        sprite.End();
    }

    public void Draw(PointF NewPosition)
    {
        if (tex == null)
        {
            return;
        }

        if (!Visible)
        {
            return;
        }

        if (sprite == null)
        {
            sprite = new Sprite(device);
        }

        sprite.Begin(SpriteFlags.AlphaBlend);

        sprite.Transform = Matrix.Transformation2D(
            new Vector2(0.0f, 0.0f), 0.0f, new Vector2(ScaleX, ScaleY),
            new Vector2(Center.X, Center.Y), Rotation,
            new Vector2(NewPosition.X, NewPosition.Y));

        sprite.Draw(tex, Source, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f),
            System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue));
        sprite.End();
    }

    public void Draw(int Offset)
    {
        if (tex == null)
        {
            return;
        }

        if (!Visible)
        {
            return;
        }

        if (sprite == null)
        {
            sprite = new Sprite(device);
        }

        sprite.Begin(SpriteFlags.AlphaBlend);

        sprite.Transform = Matrix.Transformation2D(
            new Vector2(0.0f, 0.0f), 0.0f, new Vector2(ScaleX, ScaleY),
            new Vector2(Center.X, Center.Y), Rotation,
            new Vector2(Position.X + Offset, Position.Y + Offset));

        sprite.Draw(tex, Source, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f),
            System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue));
        sprite.End();
    }


    /// <summary>
    /// Adds to a batch the caller has begun and will end. Only Position, Source and the tint apply
    /// here; this clipping's scale and rotation are not used.
    /// </summary>
    public void Draw(Sprite Sprite)
    {
        if (!Visible)
        {
            return;
        }

        if ((Sprite != null) && (tex != null))
        {
            Sprite.Draw(tex, Source, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(Position.X, Position.Y, 0.0f),
                System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue));
        }
    }

    public bool MouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        return MouseDown(e, 0);
    }

    public bool MouseDown(System.Windows.Forms.MouseEventArgs e, int Padding)
    {
        if (!Visible)
        {
            return false;
        }

        if (e.X >= Position.X - Padding && e.X < Position.X + ScaleWidth + Padding && e.Y >= Position.Y - Padding && e.Y < Position.Y + ScaleHeight + Padding)
        {
            MouseIsDown = true;
            return true;
        }
        return false;
    }

    public bool MouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        return MouseUp(e, 0);
    }

    /// <summary>
    /// Returns true only when a press recorded by MouseDown is released inside the bounds; the
    /// pressed state is cleared on every visible release.
    /// </summary>
    public bool MouseUp(System.Windows.Forms.MouseEventArgs e, int Padding)
    {
        bool Result = false;

        if (!Visible)
        {
            return false;
        }

        if (e.X >= Position.X - Padding && e.X < Position.X + ScaleWidth + Padding && e.Y >= Position.Y - Padding && e.Y < Position.Y + ScaleHeight + Padding)
        {
            Result = MouseIsDown;
        }

        MouseIsDown = false;
        return Result;
    }


}
