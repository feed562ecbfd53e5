// Stand-in for Managed DirectX 9 (Microsoft.DirectX, Microsoft.DirectX.Direct3D and its D3DX parts),
// which no package serves and which runs on Windows only. Only the members TorvoVex calls. Sprites, text
// and lines are drawn with System.Drawing into the device's back buffer; Present paints it on the window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    public class DirectXException : Exception
    {
        public DirectXException(string message) : base(message) { }
    }

    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
    }

    // A 2D affine transform (row vector times matrix, as Direct3D does).
    public struct Matrix
    {
        public float M11, M12, M21, M22, M41, M42;

        static Matrix Make(float m11, float m12, float m21, float m22, float m41, float m42)
        {
            Matrix m; m.M11 = m11; m.M12 = m12; m.M21 = m21; m.M22 = m22; m.M41 = m41; m.M42 = m42;
            return m;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return Make(a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                        a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                        a.M41 * b.M11 + a.M42 * b.M21 + b.M41, a.M41 * b.M12 + a.M42 * b.M22 + b.M42);
        }

        static Matrix Translation(float x, float y) { return Make(1, 0, 0, 1, x, y); }

        static Matrix Rotation(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return Make(c, s, -s, c, 0, 0);
        }

        public static Matrix Transformation2D(Vector2 scalingCenter, float scalingRotation, Vector2 scaling,
            Vector2 rotationCenter, float rotation, Vector2 translation)
        {
            return Translation(-scalingCenter.X, -scalingCenter.Y) * Rotation(-scalingRotation)
                * Make(scaling.X, 0, 0, scaling.Y, 0, 0) * Rotation(scalingRotation)
                * Translation(scalingCenter.X - rotationCenter.X, scalingCenter.Y - rotationCenter.Y)
                * Rotation(rotation) * Translation(rotationCenter.X + translation.X, rotationCenter.Y + translation.Y);
        }

        // A transform with no area (a scale of 0) draws nothing
        internal bool Flat
        {
            get { return M11 * M22 - M12 * M21 == 0; }
        }

        internal System.Drawing.Drawing2D.Matrix ToDrawing()
        {
            return new System.Drawing.Drawing2D.Matrix(M11, M12, M21, M22, M41, M42);
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public class Direct3DXException : DirectXException { public Direct3DXException(string m) : base(m) { } }
    public class DeviceLostException : DirectXException { public DeviceLostException() : base("Device lost") { } }
    public class DeviceNotResetException : DirectXException { public DeviceNotResetException() : base("Device not reset") { } }

    public enum DeviceType { Hardware }
    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40, MultiThreaded = 0x4 }
    public enum Format { Unknown, R5G6B5, X8R8G8B8 }
    public enum DepthFormat { D16 }
    public enum SwapEffect { Flip }
    public enum PresentInterval { One }
    public enum PresentFlag { None }
    public enum MultiSampleType { None }
    public enum Usage { None }
    public enum Pool { Managed }
    public enum Filter { Linear }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    [Flags] public enum SpriteFlags { AlphaBlend = 16 }
    public enum BackBufferType { Mono }
    public enum ImageFileFormat { Bmp, Jpg }
    public enum LockFlags { ReadOnly }
    public enum DrawTextFormat { None }

    public struct DisplayMode
    {
        public int Width, Height;
        public Format Format;
    }

    public class AdapterInformation
    {
        public DisplayMode CurrentDisplayMode
        {
            get
            {
                Rectangle r = Screen.PrimaryScreen.Bounds;
                DisplayMode mode; mode.Width = r.Width; mode.Height = r.Height; mode.Format = Format.X8R8G8B8;
                return mode;
            }
        }

        public IEnumerable<DisplayMode> SupportedDisplayModes
        {
            get { yield return CurrentDisplayMode; }
        }
    }

    public struct DeviceCaps
    {
        public bool SupportsHardwareTransformAndLight { get { return false; } }
    }

    public struct Caps
    {
        public DeviceCaps DeviceCaps { get { return new DeviceCaps(); } }
    }

    public static class Manager
    {
        public static readonly AdapterInformation[] Adapters = { new AdapterInformation() };
        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType) { return new Caps(); }
    }

    public class PresentParameters
    {
        public bool Windowed;
        public int BackBufferCount;
        public SwapEffect SwapEffect;
        public PresentInterval PresentationInterval;
        public Format BackBufferFormat;
        public DepthFormat AutoDepthStencilFormat;
        public bool EnableAutoDepthStencil;
        public PresentFlag PresentFlag;
        public MultiSampleType MultiSample;
        public int MultiSampleQuality;
        public int BackBufferWidth;
        public int BackBufferHeight;
        public Control DeviceWindow;
    }

    public class D3DX
    {
    }

    public class Device : IDisposable
    {
        Control window;
        internal Bitmap BackBuffer;
        internal Graphics Graphics;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            window = renderWindow;
            Reset(presentationParameters);
        }

        public void Reset(params PresentParameters[] presentationParameters)
        {
            PresentParameters p = presentationParameters[0];
            Dispose();
            BackBuffer = new Bitmap(Math.Max(1, p.BackBufferWidth), Math.Max(1, p.BackBufferHeight), PixelFormat.Format32bppPArgb);
            Graphics = Graphics.FromImage(BackBuffer);
        }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            if ((flags & ClearFlags.Target) != 0)
                Graphics.Clear(color);
        }

        public void BeginScene() { }
        public void EndScene() { }
        public void TestCooperativeLevel() { }

        public void Present()
        {
            using (Graphics g = window.CreateGraphics())
                g.DrawImageUnscaled(BackBuffer, 0, 0);
        }

        public Surface GetRenderTarget(int index)
        {
            return GetBackBuffer(0, 0, BackBufferType.Mono);
        }

        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type)
        {
            return new Surface(new Bitmap(BackBuffer));
        }

        public void Dispose()
        {
            if (Graphics != null) Graphics.Dispose();
            if (BackBuffer != null) BackBuffer.Dispose();
            Graphics = null;
            BackBuffer = null;
        }
    }

    public class Surface : IDisposable
    {
        internal Bitmap Bitmap;
        internal Surface(Bitmap bitmap) { Bitmap = bitmap; }
        public void Dispose() { Bitmap.Dispose(); }
    }

    public static class SurfaceLoader
    {
        public static void Save(string destFile, ImageFileFormat destFormat, Surface srcSurface)
        {
            srcSurface.Bitmap.Save(destFile.Replace('\\', '/'), destFormat == ImageFileFormat.Jpg ? ImageFormat.Jpeg : ImageFormat.Bmp);
        }
    }

    public struct Viewport
    {
    }

    public struct SurfaceDescription
    {
        public int Width, Height;
    }

    public struct ImageInformation
    {
        public int Width, Height;
    }

    public class Texture : IDisposable
    {
        internal Bitmap Bitmap;
        public Device Device { get; private set; }

        internal Texture(Device device, Bitmap bitmap) { Device = device; Bitmap = bitmap; }

        public SurfaceDescription GetLevelDescription(int level)
        {
            SurfaceDescription d; d.Width = Bitmap.Width; d.Height = Bitmap.Height;
            return d;
        }

        // Returns the pixels as ARGB values, [row, column].
        public Array LockRectangle(Type typeLock, int level, LockFlags flags, params int[] ranks)
        {
            int[,] pixels = new int[Bitmap.Height, Bitmap.Width];
            for (int y = 0; y < Bitmap.Height; y++)
                for (int x = 0; x < Bitmap.Width; x++)
                    pixels[y, x] = Bitmap.GetPixel(x, y).ToArgb();
            return pixels;
        }

        public void UnlockRectangle(int level) { }

        Dictionary<Color, Bitmap> modulations = new Dictionary<Color, Bitmap>();

        // The texture with every pixel's colour and alpha multiplied by color (the last few colours are kept)
        internal unsafe Bitmap Modulated(Color color)
        {
            Bitmap modulated;
            if (modulations.TryGetValue(color, out modulated))
                return modulated;
            if (modulations.Count == 4)
                DisposeModulations();
            modulated = new Bitmap(Bitmap.Width, Bitmap.Height, PixelFormat.Format32bppPArgb);
            modulations[color] = modulated;
            Rectangle r = new Rectangle(0, 0, Bitmap.Width, Bitmap.Height);
            BitmapData src = Bitmap.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
            BitmapData dst = modulated.LockBits(r, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
            uint ka = color.A * 257u, kr = (uint)(color.R * color.A / 255) * 257u, kg = (uint)(color.G * color.A / 255) * 257u, kb = (uint)(color.B * color.A / 255) * 257u;
            for (int y = 0; y < r.Height; y++)
            {
                uint* s = (uint*)((byte*)src.Scan0 + y * src.Stride), d = (uint*)((byte*)dst.Scan0 + y * dst.Stride);
                for (int x = 0; x < r.Width; x++)
                {
                    uint p = s[x];
                    d[x] = (((p >> 24) * ka >> 16) << 24) | ((((p >> 16) & 255) * kr >> 16) << 16) | ((((p >> 8) & 255) * kg >> 16) << 8) | ((p & 255) * kb >> 16);
                }
            }
            Bitmap.UnlockBits(src);
            modulated.UnlockBits(dst);
            return modulated;
        }

        void DisposeModulations()
        {
            foreach (Bitmap b in modulations.Values)
                b.Dispose();
            modulations.Clear();
        }

        public void Dispose()
        {
            Bitmap.Dispose();
            DisposeModulations();
        }
    }

    public static class TextureLoader
    {
        static Stream Open(string srcFile)
        {
            return File.OpenRead(srcFile.Replace('\\', '/'));
        }

        static Bitmap Read(string srcFile)
        {
            using (Stream s = Open(srcFile))
            using (Image image = Image.FromStream(s))
            {
                Bitmap b = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppPArgb);
                using (Graphics g = Graphics.FromImage(b))
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                return b;
            }
        }

        public static ImageInformation ImageInformationFromFile(string srcFile)
        {
            using (Stream s = Open(srcFile))
            using (Image image = Image.FromStream(s, false, false))
            {
                ImageInformation i; i.Width = image.Width; i.Height = image.Height;
                return i;
            }
        }

        public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels, Usage usage,
            Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            return new Texture(device, Read(srcFile));
        }
    }

    public class Sprite : IDisposable
    {
        public Device Device { get; private set; }
        public Matrix Transform = Matrix.Transformation2D(new Vector2(), 0, new Vector2(1, 1), new Vector2(), 0, new Vector2());

        public Sprite(Device device) { Device = device; }

        public void Begin(SpriteFlags flags) { }
        public void End() { }

        // Draws the source rectangle of the texture with its top left at position - center, through Transform,
        // its colours multiplied by color.
        public void Draw(Texture srcTexture, Rectangle srcRectangle, Vector3 center, Vector3 position, Color color)
        {
            Graphics g = Device.Graphics;
            if (Transform.Flat)
                return;
            g.Transform = Transform.ToDrawing();
            RectangleF dest = new RectangleF(position.X - center.X, position.Y - center.Y, srcRectangle.Width, srcRectangle.Height);
            Bitmap b = color.ToArgb() == -1 ? srcTexture.Bitmap : srcTexture.Modulated(color);
            if (srcRectangle == new Rectangle(0, 0, b.Width, b.Height))
                g.DrawImage(b, dest); // much faster in libgdiplus than with a source rectangle
            else
                g.DrawImage(b, dest, srcRectangle, GraphicsUnit.Pixel);
            g.ResetTransform();
        }

        public void Dispose() { }
    }

    public class Font : IDisposable
    {
        Device device;
        System.Drawing.Font font;

        public Font(Device device, System.Drawing.Font font)
        {
            this.device = device;
            this.font = (System.Drawing.Font)font.Clone(); // like D3DX, a font of its own: the caller disposes its font
        }

        // Like D3DX, the rectangle leaves out trailing spaces.
        public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format, Color color)
        {
            SizeF s = device.Graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
            return new Rectangle(0, 0, (int)Math.Ceiling(s.Width), font.Height);
        }

        public int DrawText(Sprite sprite, string text, int x, int y, Color color)
        {
            Graphics g = device.Graphics;
            if (sprite != null && sprite.Transform.Flat)
                return 0;
            if (sprite != null)
                g.Transform = sprite.Transform.ToDrawing();
            using (SolidBrush brush = new SolidBrush(color))
                g.DrawString(text, font, brush, x, y, StringFormat.GenericTypographic);
            g.ResetTransform();
            return font.Height;
        }

        public void Dispose() { font.Dispose(); }
    }

    public class Line : IDisposable
    {
        Device device;
        public float Width = 1;

        public Line(Device device) { this.device = device; }

        public void Begin() { }
        public void End() { }

        public void Draw(Vector2[] vertexList, Color color)
        {
            using (Pen pen = new Pen(color, Width))
                for (int i = 1; i < vertexList.Length; i++)
                    device.Graphics.DrawLine(pen, vertexList[i - 1].X, vertexList[i - 1].Y, vertexList[i].X, vertexList[i].Y);
        }

        public void Dispose() { }
    }
}
