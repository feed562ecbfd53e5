using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

// The engine library's rules, through its own classes on a canvas of the Managed DirectX stand-in
public class EngineTests
{
    static readonly string Root = dxBasics.FindRootPath("Config.ini");
    static readonly string Screens = Root + @"\Screens\";

    static dxCanvas NewCanvas()
    {
        dxCanvas canvas = new dxCanvas();
        canvas.Owner = new Form();
        canvas.Owner.ClientSize = new System.Drawing.Size(320, 200);
        Assert.True(canvas.Create());
        return canvas;
    }

    [Fact]
    public void FindRootPathFindsTheDataFolderAboveTheProgram()
    {
        Assert.Equal("sroot", Path.GetFileName(Root));
        Assert.True(File.Exists(Path.Combine(Root, "Config.ini")));
        Assert.Equal("", dxBasics.FindRootPath("no such file.ini"));
    }

    [Fact]
    public void FillRandomArrayMakesPermutations()
    {
        dxBasics basics = new dxBasics(NewCanvas(), Screens);
        int[] order = new int[10];
        bool shuffled = false;
        for (int n = 0; n < 20; n++)
        {
            basics.FillRandomArray(order);
            int[] sorted = (int[])order.Clone();
            Array.Sort(sorted);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, sorted);
            for (int i = 0; i < order.Length; i++)
                shuffled |= order[i] != i;
        }
        Assert.True(shuffled);
    }

    [Fact]
    public void FormattedTextWrapsToItsWidthAndAlignsItsLines()
    {
        dxTextFormatted text = new dxTextFormatted(NewCanvas().Device);
        text.Text = "one two three four five six seven eight nine ten eleven twelve\nthirteen incomprehensibilities";
        text.Width = 160;
        text.Style.Alignment = dxTextStyle.AlignmentMode.Center;
        text.Configure();

        Assert.True(text.Lines.Count > 3);
        for (int i = 0; i < text.Lines.Count - 1; i++)
        {
            Assert.True(text.Lines[i].Width <= text.Width, "line " + i + " is wider than the text");
            Assert.Equal((text.Width - text.Lines[i].Width) / 2, text.LineLeft(i));
        }
        Assert.Equal(text.Lines.Count * text.LineHeight, text.Height);

        text.Style.Alignment = dxTextStyle.AlignmentMode.Right;
        Assert.Equal(text.Width - text.Lines[0].Width, text.LineLeft(0));
        text.Style.Alignment = dxTextStyle.AlignmentMode.Left;
        Assert.Equal(0, text.LineLeft(0));

        // a new line starts a paragraph, and a word wider than the text stands alone
        text.Text = "a\nincomprehensibilities b";
        text.Configure();
        Assert.Equal(3, text.Lines.Count);
        Assert.True(text.Lines[1].Width > text.Width);
    }

    [Fact]
    public void AnImageKeepsItsTextureWhileAViewerUsesIt()
    {
        dxCanvas canvas = NewCanvas();
        dxImage image = new dxImage(canvas.Device);
        image.FileName = Screens + "ButtonBackground.png";
        image.Load();
        Texture texture = image.Texture;
        dxImageViewer first = new dxImageViewer(canvas.Device);
        dxImageViewer second = new dxImageViewer(canvas.Device);
        first.Load(image);
        second.Load(image);
        Assert.Equal(2, image.UseCount);

        first.Unload();
        Assert.Same(texture, image.Texture);
        second.Unload();
        Assert.Equal(0, image.UseCount);
        Assert.NotSame(texture, image.Texture);

        // the alpha look-up: rounded corners are clear, the middle is solid
        Assert.True(first.IsTransparent(0, 0));
        Assert.Equal(255, first.AlphaAt(100, 40));
    }

    [Fact]
    public void HitTestsFollowWhereTheImageIsDrawn()
    {
        dxCanvas canvas = NewCanvas();
        dxImageViewer viewer = new dxImageViewer(canvas.Device);
        viewer.Load(Screens + "ButtonBackground.png");
        MouseEventArgs right = new MouseEventArgs(MouseButtons.Left, 1, viewer.Width + 5, 5, 0);
        Assert.False(viewer.Hit(right));
        Assert.True(viewer.Hit(right, viewer.Width, 0));
        Assert.False(viewer.Hit(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0), viewer.Width, 0));

        // a scaled clipping is hit over the size it is drawn at
        dxClipping clipping = new dxClipping(viewer.Image.Texture);
        clipping.Scale = 2;
        Assert.True(clipping.MouseDown(right));
        Assert.True(clipping.MouseUp(right));
    }

    class FailingScript : dxScript
    {
        public int Updates, Draws;
        public override void Update(int TicksSinceLastDraw, bool FromVideo) { if (Updates++ == 0) throw new InvalidOperationException(); }
        public override void Draw(int TicksSinceLastDraw) { Draws++; }
    }

    [Fact]
    public void RenderingGoesOnAfterAScriptUpdateFails()
    {
        dxCanvas canvas = NewCanvas();
        FailingScript script = new FailingScript();
        canvas.Script = script;
        Assert.Throws<InvalidOperationException>(() => canvas.Render());
        canvas.Render();
        Assert.Equal(1, script.Draws);
    }

    [Fact]
    public void TheTextTransformFollowsItsPlaceAfterTheMatrixIsRead()
    {
        dxTextEx text = new dxTextEx(NewCanvas().Device);
        text.Text = "TorvoVex";
        text.Create();
        Matrix read = text.Matrix;
        text.Left = 50;
        text.Draw();
        Assert.Equal(50, Kiosk.Field<Sprite>(text, "hSprite").Transform.M41);
    }

    [Fact]
    public void TheImageManagerReusesImagesAndClearsByPersistence()
    {
        Device device = NewCanvas().Device;
        dxImageManager images = new dxImageManager(ref device);
        dxImage title = images.Add(Screens + "AttractText.png");
        Assert.Same(title, images.Add(Screens + "AttractText.png"));
        images.Add(Screens + "CardBackground.png", true, dxImageManager.Persistences.Permanent);
        Assert.Equal(2, images.Count);

        images.Clear(dxImageManager.Persistences.Temporary);
        Assert.False(images.Exists("attracttext.png"));
        Assert.NotNull(images.Item("CardBackground.png"));

        dxImage again = images.Add(Screens + "AttractText.png");
        Assert.NotSame(title, again);
        Assert.Equal(2, images.Count);
        Assert.Equal("attracttext.png", images.FileName(0));
    }

    [Fact]
    public void ATextButtonIsHitWithinItsPadding()
    {
        clsTextButton button = new clsTextButton(NewCanvas().Device);
        button.Text = "PLAY";
        button.Create();
        button.Left = 100;
        button.Top = 50;
        Assert.True(button.Hit(new MouseEventArgs(MouseButtons.Left, 1, 90, 50, 0)));
        Assert.False(button.Hit(new MouseEventArgs(MouseButtons.Left, 1, 89, 50, 0)));
        Assert.False(button.Hit(new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Ceiling(100 + button.Width + 10), 50, 0)));

        MouseEventArgs inside = new MouseEventArgs(MouseButtons.Left, 1, 105, 55, 0);
        Assert.False(button.MouseUp(inside));
        Assert.True(button.MouseDown(inside));
        Assert.True(button.MouseUp(inside));
    }

    [Fact]
    public void TheFrameRateMeterAdvancesOncePerInterval()
    {
        dxFrameRateMeter meter = new dxFrameRateMeter(25);
        Assert.Equal(40, meter.Interval);
        Assert.True(meter.Advance());
        Assert.False(meter.Advance());
        Thread.Sleep(50);
        Assert.True(meter.Advance());
    }

    [Fact]
    public void ConfigurationWritesAndReadsAnIniFileThroughKernel32()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "[Other]\nName=Elsewhere\n");
        Configuration config = new Configuration();
        config.IniFile = file;
        config.Section = "Settings";
        config.WriteString("Name", "TorvoVex");
        config.WriteString("Count", "12");

        Assert.Equal("TorvoVex", config.ReadString("Name"));
        Assert.Equal(12, config.ReadNumber("Count"));
        Assert.Equal(7, config.ReadNumber("Missing", 7));
        Assert.Equal("Name=TorvoVex\0Count=12\0", config.ReadINISection());
        config.Section = "Other";
        Assert.Equal("Elsewhere", config.ReadString("Name"));
        File.Delete(file);
    }

    [Fact]
    public void AudioLoadsWavFilesAndKeepsItsPlayState()
    {
        dxAudio audio = new dxAudio(IntPtr.Zero);
        Assert.False(audio.Load(Root + @"\Audio\Missing.wav"));
        audio.Play();
        Assert.False(audio.IsPlaying);

        Assert.True(audio.Load(Root + @"\Audio\Wait.wav"));
        Assert.Equal(8000, audio.OriginalFrequency);
        audio.Play();
        Assert.True(audio.IsPlaying);
        audio.Stop();
        Assert.False(audio.IsPlaying);
        Assert.Equal(0, audio.Position);

        // a file that is not a WAV leaves no sound to play
        Assert.False(audio.Load(Root + @"\Config.ini"));
        audio.Play();
        Assert.False(audio.IsPlaying);
    }
}
