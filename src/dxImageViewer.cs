/*
 * Draws one dxImage through its own Sprite, with a position, scale, rotation, tint, alpha and
 * centre offset, and handles mouse hits and dragging. The image comes either from a file, which
 * the viewer owns and disposes, or from a shared dxImage, which gets only a use count. After
 * either Load, ValidateLoad fits Scale to the size limits and sets the rotation pivot. Each Draw
 * rebuilds the sprite transform from the current fields. MouseDown on a hit records the grab
 * offset, MouseMove drags the image, and MouseUp reports a click only if the press and release
 * both hit.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using System.Drawing;

public class dxImageViewer
{
    public float ScaleX = 1;
    public float ScaleY = 1;
    public PointF ScreenCenter;
    public PointF Position;
    public bool Visible = true;
    /// <summary>
    /// When positive, this caps the scaled width on load, and ScaleWidth returns it while the image
    /// is not loaded. HeightLimit works the same way for height.
    /// </summary>
    public int WidthLimit;
    public int HeightLimit;
    public string Tag;
    public float Flag;
    /// <summary>
    /// This widens the hit area by the same number of pixels on each side.
    /// </summary>
    public int TouchPadding;
    public Color Color;
    /// <summary>
    /// This offset is passed to image.Draw and is also used by Hit; AlignToCenter sets it to minus
    /// half the image size.
    /// </summary>
    public PointF Center;
    public Vector2 ScaleCenter;
    public Vector2 RotationCenter;
    public Viewport DrawBoundaries;
    public float Rotation;

    private dxImage image ;
    private  string fileName;
    /// <summary>
    /// This is true only for images loaded from a file, and Dispose disposes the image only in that
    /// case.
    /// </summary>
    private  bool uniqueImage;
    private Sprite sprite;

    private float scale = 1;
    private int offsetX;
    private int offsetY;
    /// <summary>
    /// Any MouseUp clears Dragging, even for a hidden image. MouseIsDown decides whether a release
    /// counts as a click.
    /// </summary>
    private bool Dragging;
    private bool MouseIsDown;

    public dxImageViewer(Device Device)
    {
        sprite = new Sprite(Device);
        Color = Color.FromArgb(255, 255, 255, 255);
    }

    public virtual void Dispose()
    {
        if (uniqueImage && image != null)
            image.Dispose();
        image = null;

        if (sprite != null)
            sprite.Dispose();
        sprite = null;
    }

    public string FileName
    {
        get { return fileName; }
        set { fileName = value; }
    }

    public virtual bool Load()
    {
        // Passing an empty name keeps the FileName already set.
        return Load("");
    }

    public virtual bool Load(string FileName)
    {
        try
        {
            if (FileName != "")
                fileName = FileName;
            // The previous image gives up one use count before it is replaced.
            Unload();
            image = new dxImage(sprite.Device);
            image.FileName = fileName;
            image.Load();
            image.IncrementUseCount();
            ValidateLoad();
            uniqueImage = true;
            return true;
        }
        catch
        {
            // Any exception during loading is reported only as false.
            return false;
        }
    }

    public virtual bool Load(dxImage Image)
    {
        try
        {
            // A null image returns false and leaves the current image loaded.
            if (Image == null)
                return false;
            Unload();
            image = Image;
            image.IncrementUseCount();
            fileName = image.FileName;
            ValidateLoad();
            uniqueImage = false;
            return true;
        }
        catch
        {
            return false;
        }
    }

    public bool Loaded
    {
        get { return image != null && image.Loaded; }
    }

    public virtual void Unload()
    {
        if (image != null)
            image.DecrementUseCount();
    }

    void ValidateLoad()
    {
        // The fit starts from the current Scale. For example, a 400x500 image with both limits 200
        // and Scale 1 first drops to 0.5, then to 0.4 because 0.5 x 500 = 250 is still over 200,
        // so the tighter limit wins.
        if (WidthLimit > 0 && Scale * image.Width > WidthLimit)
            Scale = (float)WidthLimit / image.Width;
        if (HeightLimit > 0 && Scale * image.Height > HeightLimit)
            Scale = (float)HeightLimit / image.Height;
        ScaleCenter.X = 0;
        ScaleCenter.Y = 0;
        // The rotation pivot is the image centre, using integer division.
        RotationCenter.X = image.Width / 2;
        RotationCenter.Y = image.Height / 2;
    }

    public dxImage Image
    {
        get { return image; }
    }

    public int Alpha
    {
        set
        {
            // Alpha is clamped to 0 to 255, and the tint's RGB is kept.
            if (value < 0)
                value = 0;
            else if (value > 255)
                value = 255;
            Color = Color.FromArgb(value, Color.R, Color.G, Color.B);
        }
        get { return Convert.ToInt32(Color.A); }
    }

    public float X
    {
        get { return Position.X; }
        set { Position.X = value; }
    }

    public float Y
    {
        get { return Position.Y; }
        set { Position.Y = value; }
    }

    public int Width
    {
        get { return image.Width; }
    }

    public int Height
    {
        get { return image.Height; }
    }

    public float Scale
    {
        get { return scale; }
        set { scale = value; ScaleX = value; ScaleY = value; }
    }

    public float ScaleInverse
    {
        get { return 1 / scale; }
    }

    public int ScaleWidth
    {
        // Until the image is loaded, the width limit stands in for the size.
        get { if (image.Loaded) return (int)(image.Width * ScaleX); else return WidthLimit; }
    }

    public int ScaleHeight
    {
        get { if (image.Loaded) return (int)(image.Height * ScaleY); else return HeightLimit; }
    }

    public int OffsetX
    {
        get { return offsetX; }
    }

    public int OffsetY
    {
        get { return offsetY; }
    }

    public void AlignToCenter()
    {
        // With the drawn image shifted by minus half its size, Position becomes the image centre,
        // so the rotation pivot moves to the origin.
        Center.X = -(image.Width / 2);
        Center.Y = -(image.Height / 2);
        RotationCenter.X = 0;
        RotationCenter.Y = 0;
    }

    public Sprite Sprite
    {
        get { return sprite; }
    }

    public Matrix TransformMatrix
    {
        get { return sprite.Transform; }
    }

    public virtual bool MouseDown(MouseEventArgs eventArgs)
    {
        if (!image.Loaded)
            return false;
        if (!Visible)
            return false;

        if (Hit(eventArgs))
        {
            // The offset keeps the grab point under the cursor. For example, a press at 150 on an
            // image at X 100 gives 50, and moving to 300 puts X at 250.
            offsetX = (int)(eventArgs.X - Position.X);
            offsetY = (int)(eventArgs.Y - Position.Y);
            Dragging = true;
            MouseIsDown = true;
            return true;
        }
        return false;
    }

    public virtual void MouseMove(MouseEventArgs eventArgs)
    {
        if (!image.Loaded)
            return;
        if (!Visible)
            return;

        if (Dragging)
        {
            Position.X = eventArgs.X - offsetX;
            Position.Y = eventArgs.Y - offsetY;
        }
    }

    public virtual bool MouseUp(MouseEventArgs eventArgs)
    {
        bool Result = false;
        Dragging = false;

        if (!Visible)
            return false;

        if (Hit(eventArgs))
            Result = MouseIsDown;

        MouseIsDown = false;
        return Result;
    }

    public virtual bool Contains(int X, int Y)
    {
        // Unlike Hit, this ignores Center and TouchPadding.
        if (X >= Position.X && X < Position.X + ScaleWidth && Y >= Position.Y && Y < Position.Y + ScaleHeight)
            return true;
        return false;
    }

    internal virtual void Draw(int OffsetX, int OffsetY)
    {
        if (!Visible)
            return;
        // Each call opens and closes its own sprite batch. The transform scales about ScaleCenter,
        // rotates about RotationCenter, then moves to Position plus the offset.
        sprite.Begin(Microsoft.DirectX.Direct3D.SpriteFlags.AlphaBlend);
        sprite.Transform = Matrix.Transformation2D(ScaleCenter, 0, new Vector2(ScaleX, ScaleY), new Vector2(RotationCenter.X, RotationCenter.Y), Rotation, new Vector2(Position.X + OffsetX, Position.Y + OffsetY));

        image.Draw(sprite, Color, Center);
        sprite.End();
    }

    public virtual void Draw(Point Offset)
    {
        Draw(Offset.X, Offset.Y);
    }

    internal virtual void Draw()
    {
        Draw(0, 0);
    }

    internal virtual void Draw(int Offset)
    {
        Draw(Offset, Offset);
    }

    /// <summary>
    /// This draws into a batch the caller has already begun, using that sprite's transform. The
    /// viewer's own position and scale are not applied.
    /// </summary>
    public virtual void Draw(Sprite ParentSprite)
    {
        if (!Visible)
            return;
        image.Draw(ParentSprite, Color, Center);
    }
    public virtual bool Hit(MouseEventArgs e)
    {
        return Hit(e, 0, 0);
    }

    public virtual bool Hit(MouseEventArgs e, int OffsetX, int OffsetY)
    {
        float X = 0;
        float Y = 0;

        if (!image.Loaded)
            return false;
        // This is the top-left of the scaled image. For example, after AlignToCenter on a 100-wide
        // image with ScaleX 2 and Position.X 500, X is 400 and the hit range ends at 600, which is
        // centred on 500.
        X = Position.X + OffsetX + Center.X * ScaleX;
        Y = Position.Y + OffsetY + Center.Y * ScaleY;
        if (e.X >= X - TouchPadding && e.X < X + ScaleWidth + TouchPadding && e.Y >= Y - TouchPadding && e.Y < Y + ScaleHeight + TouchPadding)
            return true;
        return false;
    }

    public bool IsTransparent(int X, int Y)
    {
        return image.IsTransparent(X, Y);
    }

    public int AlphaAt(int X, int Y)
    {
        return image.AlphaAt(X, Y);
    }
}
