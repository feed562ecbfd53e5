/*
 * Draws a dxText through its own Sprite at Left and Top, with a scale (0.7 by default) and a
 * rotation. Width and Height report the scaled text size. Callers set Text and Style, then call
 * Create before measuring or drawing. Setting Matrix switches Draw to that fixed transform from
 * then on.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Windows.Forms;

public class dxTextEx
{
    public bool CustomMatrix;
    public float Left;
    public float Top;
    public float Rotation;
    public string Tag;
    public float Flag;

    /// <summary>
    /// For example, with the default 0.7, text 200 pixels wide unscaled reports a Width of 140.
    /// </summary>
    public float ScaleX = 0.7F;
    public float ScaleY = 0.7F;
    Sprite hSprite;
    dxText hText;

    public dxTextEx(Device Device)
    {
        hSprite = new Sprite(Device);
        hText = new dxText(Device);
    }


    public void Dispose()
    {
        hSprite.Dispose();
        hText.Dispose();
        hSprite = null;
        hText = null;
    }

    public string Text
    {
        set { hText.Text = value; }
        get { return hText.Text; }
    }


    public dxTextStyle Style
    {
        get { return hText.Style; }
    }

    public Matrix Matrix
    {
        get
        {
            return hSprite.Transform;
        }
        set
        {
            // Once set, this flag is never cleared here, so Draw ignores Left, Top, Scale and
            // Rotation from then on.
            CustomMatrix = true;
            hSprite.Transform = value;
        }
    }

    public float Scale
    {
        get { return ScaleX; }
        set { ScaleX = value; ScaleY = value; }
    }

    public float Width
    {
        get { return ScaleX * hText.Width; }
    }

    public float Height
    {
        get { return ScaleY * hText.Height; }
    }

    public void Create()
    {
        hText.Create();
    }

    public Size Size()
    {
        return hText.Size;
    }

    public virtual void Draw()
    {
        hSprite.Begin(SpriteFlags.AlphaBlend);
        if (!CustomMatrix)
            hSprite.Transform = Matrix.Transformation2D(new Vector2(0, 0), 0, new Vector2(ScaleX, ScaleY), new Vector2(0, 0), Rotation, new Vector2(Left, Top));
        hText.Draw(hSprite);
        hSprite.End();
    }
    /// <summary>
    /// This uses the caller's sprite inside its batch and overwrites that sprite's transform.
    /// </summary>
    public virtual void Draw(Sprite Sprite, float X, float Y)
    {
        Sprite.Transform = Matrix.Transformation2D(new Vector2(0, 0), 0, new Vector2(ScaleX, ScaleY), new Vector2(0, 0), Rotation, new Vector2(X, Y));
        hText.Draw(Sprite);
    }
    /// <summary>
    /// This overload moves the text itself and leaves the sprite's transform unchanged, so ScaleX
    /// and Rotation are not applied.
    /// </summary>
    public void Draw(Sprite Sprite, PointF Position)
    {
        hText.Left = (int)Position.X;
        hText.Top = (int)Position.Y;
        hText.Draw(Sprite);
    }
}
