using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxImage holds one image file: its size once loaded, its texture once preloaded (or first drawn),
/// the count of viewers using it, and a look-up of its alpha channel.
/// </summary>
public class dxImage
{
    public string FileName = "";

    Device device;
    Texture texture;
    int width;
    int height;
    bool loaded;
    int useCount;
    int[,] pixels;

    public dxImage(Device Device)
    {
        device = Device;
    }

    public void Dispose()
    {
        if (texture != null)
            texture.Dispose();
        texture = null;
        pixels = null;
        loaded = false;
        device = null;
    }

    public Device Device
    {
        get { return device; }
    }

    public Texture Texture
    {
        get { Preload(); return texture; }
    }

    public bool Loaded
    {
        get { return loaded; }
    }

    public int Width
    {
        get { return width; }
    }

    public int Height
    {
        get { return height; }
    }

    public int UseCount
    {
        get { return useCount; }
    }

    public void IncrementUseCount()
    {
        useCount++;
    }

    public void DecrementUseCount()
    {
        if (useCount > 0)
            useCount--;
        if (useCount == 0 && texture != null)
        {
            texture.Dispose();
            texture = null;
        }
    }

    /// <summary>
    /// Read the size of the image; the texture is made by Preload or the first Draw
    /// </summary>
    public void Load()
    {
        ImageInformation info = dxCanvas.GetImageInformation(FileName);
        width = info.Width;
        height = info.Height;
        loaded = true;
    }

    public void Preload()
    {
        if (texture == null)
            texture = TextureLoader.FromFile(device, FileName, 0, 0, 0, Usage.None, Format.Unknown, Pool.Managed, Filter.Linear, Filter.Linear, 0);
    }

    public void Draw(Sprite Sprite, Color Color, PointF Center)
    {
        if (!loaded)
            return;
        Sprite.Draw(Texture, new Rectangle(0, 0, width, height), new Vector3(0, 0, 0), new Vector3(Center.X, Center.Y, 0), Color);
    }

    public int AlphaAt(int X, int Y)
    {
        if (X < 0 || Y < 0 || X >= width || Y >= height)
            return 0;
        if (pixels == null)
        {
            pixels = (int[,])Texture.LockRectangle(typeof(int), 0, LockFlags.ReadOnly, height, width);
            texture.UnlockRectangle(0);
        }
        return (pixels[Y, X] >> 24) & 0xFF;
    }

    public bool IsTransparent(int X, int Y)
    {
        return AlphaAt(X, Y) == 0;
    }
}
