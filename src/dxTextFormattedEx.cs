using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxTextFormattedEx is formatted text that draws itself, scaled, at Left and Top with a sprite of its own, as dxTextEx does.
/// </summary>
public class dxTextFormattedEx : dxTextFormatted
{
    public float Left;
    public float Top;
    public float ScaleX = 0.7F;
    public float ScaleY = 0.7F;
    Sprite hSprite;

    public dxTextFormattedEx(Device Device)
        : base(Device)
    {
        hSprite = new Sprite(Device);
    }

    public override void Dispose()
    {
        hSprite.Dispose();
        hSprite = null;
        base.Dispose();
    }

    public float ScaleWidth
    {
        get { return ScaleX * Width; }
    }

    public void Draw()
    {
        hSprite.Begin(SpriteFlags.AlphaBlend);
        hSprite.Transform = Matrix.Transformation2D(new Vector2(0, 0), 0, new Vector2(ScaleX, ScaleY), new Vector2(0, 0), 0, new Vector2(Left, Top));
        Draw(hSprite, 0, 0);
        hSprite.End();
    }
}
