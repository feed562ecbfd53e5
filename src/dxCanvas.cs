/*
 * Drives a Direct3D device that renders into a Windows Forms control and runs one dxScript at a
 * time through a small state machine. The constructor and the Adapter setter choose present
 * parameters and vertex-processing flags. Create walks up to the owning Form, builds the device
 * and a dxScriptManager, and raises DeviceCreated. The host then calls Render and Present over and
 * over: Render updates the current script, recovers a lost device, steps through TransitionIn,
 * Normal, BeginTransitionOut and TransitionOut, and swaps in the queued script when the outgoing
 * one finishes. Input handlers pass events to the script and stamp the interaction time that
 * Render compares against TimeoutInterval to switch to TimeoutScript.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// dxCanvas class provides an easy-to-use interface to the Microsoft Direct3d API.
/// This class provides handling of 3d devices, such as device creation, 
/// present, rendering, etc.  It acts as the 'rendering engine', using scripts
/// that inherit the dxScript base class for transitions, loading and drawing.
/// </summary>
public class dxCanvas
{
    /// <summary>
    /// Render moves through these states in order. TransitionIn lasts until the script reports it
    /// finished, then becomes Normal. A script change sets BeginTransitionOut, which the next
    /// non-video Render turns into TransitionOut. A finished TransitionOut swaps scripts and
    /// returns to TransitionIn.
    /// </summary>
    public enum ScriptStates
    {
        Normal,
        TransitionIn,
        BeginTransitionOut,
        TransitionOut
    }

    public System.Windows.Forms.Control Owner;
    Form form;
    dxScriptManager scriptManager;
    int adapter = 0;
    int width = 0;
    int height = 0;
    int depth = 32;
    Device device = null;
    PresentParameters presentParameters;
    Caps deviceCaps;
    CreateFlags createFlags;
    /// <summary>
    /// Set by Present when the device is lost and cleared by Recover after a successful reset;
    /// while it is true, Render skips all drawing.
    /// </summary>
    bool deviceLost = false;

    string errorMessage = "";
    bool created = false;

    D3DX hD3DX = null;
    Surface renderSurface = null;

    /// <summary>
    /// When true, the drawing branches of Render run only for calls made through VideoRender, and
    /// plain Render calls only update the script.
    /// </summary>
    bool renderingVideo = false;
    ScriptStates scriptState;
    /// <summary>
    /// Tick count of the last drawn frame; it stays zero until the first draw, so the first Render
    /// passes a tick of 0.
    /// </summary>
    int lastRenderTime = 0;
    dxScript script = null;
    dxScript previousScript = null;
    /// <summary>
    /// Script waiting to replace the current one once its TransitionOut completes; a later request
    /// made before then overwrites it.
    /// </summary>
    dxScript nextScript = null;
    public dxScript TimeoutScript = null;
    bool timeoutEnabled = false;
    /// <summary>
    /// Tick count of the last user interaction, which Render compares against TimeoutInterval.
    /// </summary>
    int lastTime = 0;
    /// <summary>
    /// Kept as fields so that a TransitionOut finished during a video call is still seen, and acted
    /// on, by the next non-video Render.
    /// </summary>
    bool transitionInFinished = false;
    bool transitionOutFinished = false;
    /// <summary>
    /// Re-entrancy guard: a Render call that arrives while another is still running returns at
    /// once.
    /// </summary>
    bool rendering = false;
    public bool IsMultiThreaded;
    public delegate void DeviceCreatedEventHandler(dxCanvas Canvas);
    public event DeviceCreatedEventHandler DeviceCreated;
    /// <summary>
    /// Seconds without interaction before Render switches to TimeoutScript; the default of 120
    /// becomes a threshold of 120000 ms.
    /// </summary>
    public float TimeoutInterval = 120;

    public Control DisplayControl
    {
        get
        {
            return Owner;
        }
    }

    /// <summary>
    /// Sets up windowed present parameters with one back buffer, a 16-bit depth buffer and no
    /// multisampling, using adapter 0's current display format. It then chooses hardware or
    /// software vertex processing from that adapter's capabilities, and MultiThreaded is always
    /// added.
    /// </summary>
    public dxCanvas()
    {
        presentParameters = new PresentParameters();
        presentParameters.Windowed = true;

        // Create a double buffer device
        presentParameters.BackBufferCount = 1;
        presentParameters.SwapEffect = SwapEffect.Flip;
        presentParameters.PresentationInterval = PresentInterval.One;

        // catch the display modes of the computer
        presentParameters.BackBufferFormat = Manager.Adapters[0].CurrentDisplayMode.Format;
        presentParameters.AutoDepthStencilFormat = DepthFormat.D16;
        presentParameters.EnableAutoDepthStencil = true;
        presentParameters.PresentFlag = PresentFlag.None;

        // Default MultiSample settings to none (disabling multisampling)
        presentParameters.MultiSample = MultiSampleType.None;
        presentParameters.MultiSampleQuality = 0;

        // Get the device capabilities
        deviceCaps = Manager.GetDeviceCaps(adapter, DeviceType.Hardware);

        // Check if HW transform is supported
        if (deviceCaps.DeviceCaps.SupportsHardwareTransformAndLight)
        {
            createFlags = CreateFlags.HardwareVertexProcessing | CreateFlags.MultiThreaded;
        }
        else
        {
            createFlags = CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded;
        }
    }

    public int Adapter
    {
        get
        {
            return adapter;
        }

        // Changing the adapter re-reads its capabilities and recomputes the create flags,
        // replacing any value set through CreateFlags, so set Adapter before CreateFlags and
        // before Create.
        set
        {
            adapter = value;

            // Get the device capabilities
            deviceCaps = Manager.GetDeviceCaps(adapter, DeviceType.Hardware);

            // Check if HW transform is supported
            if (deviceCaps.DeviceCaps.SupportsHardwareTransformAndLight)
            {
                createFlags = CreateFlags.HardwareVertexProcessing | CreateFlags.MultiThreaded;
            }
            else
            {
                createFlags = CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded;
            }
        }
    }

    public CreateFlags CreateFlags
    {
        get
        {
            return createFlags;
        }

        // Takes effect only at the next Create, which passes these flags to the Device
        // constructor.
        set
        {
            createFlags = value;
        }
    }

    public bool Windowed
    {
        get
        {
            return presentParameters.Windowed;
        }

        set
        {
            presentParameters.Windowed = value;
        }
    }

    public Form Wall
    {
        get
        {
            return form;
        }
    }

    public bool TimeoutEnabled
    {
        get
        {
            return timeoutEnabled;
        }

        // Enabling the timeout restarts the idle clock, so the switch does not fire at once
        // because of an old interaction time.
        set
        {
            timeoutEnabled = value;
            if (value)
                PostInteraction();
        }
    }

    public void PostInteraction()
    {
        lastTime = Environment.TickCount;
    }

    static public ImageInformation GetImageInformation(string FileName)
    {
        return TextureLoader.ImageInformationFromFile(FileName);
    }

    /// <summary>
    /// Needs a created device; the texture is loaded with a full mip chain in the managed pool, so
    /// it survives a device reset without being reloaded.
    /// </summary>
    public Texture LoadImage(string FileName)
    {
        return TextureLoader.FromFile(device, FileName, 0, 0, 0, Usage.None, Format.Unknown, Pool.Managed, Filter.Linear, Filter.Linear, 0);
    }

    public string LastError
    {
        get
        {
            return errorMessage;
        }
    }

    public bool Created
    {
        get
        {
            return created;
        }
    }

    int fpsTimer;
    int TimeElapsed;
    int FrameTimer;
    int FPS;
    int fpsCounter;
    public int FramesPerSecond
    {
        get
        {
            return FPS;
        }
    }

    public int Width
    {
        get
        {
            return width;
        }

        set
        {
            width = value;
        }
    }

    public int Height
    {
        get
        {
            return height;
        }

        set
        {
            height = value;
        }
    }

    public int Depth
    {
        get
        {
            return depth;
        }

        set
        {
            depth = value;
        }
    }

    public Device Device
    {
        get
        {
            return device;
        }
    }

    public Caps Caps
    {
        get
        {
            return deviceCaps;
        }
    }

    public PresentParameters PresentParameters
    {
        get
        {
            return presentParameters;
        }

        set
        {
            presentParameters = value;
        }
    }

    public Surface RenderSurface
    {
        get
        {
            return renderSurface;
        }
    }

    public D3DX D3DX
    {
        get
        {
            return hD3DX;
        }
    }

    public dxScriptManager ScriptManager
    {
        get
        {
            return scriptManager;
        }
    }

    /// <summary>
    /// Called once per drawn frame. TimeElapsed holds the milliseconds since the previous call.
    /// fpsCounter counts frames until a full second has passed since FrameTimer, and FPS then takes
    /// that count plus the current frame. For example, at a steady 60 Hz the counter reaches 59,
    /// and the 60th call, 1000 ms after FrameTimer, sets FPS to 60.
    /// </summary>
    void CalculateFPS()
    {
        // Calculate TimeElapsed and FPS
        TimeElapsed = Environment.TickCount - fpsTimer;
        fpsTimer = Environment.TickCount;
        if (Environment.TickCount - FrameTimer >= 1000)
        {
            FPS = fpsCounter + 1;
            fpsCounter = 0;
            FrameTimer = Environment.TickCount;
        }
        else
            fpsCounter++;
    }

    public int LastInteraction
    {
        get
        {
            return lastTime;
        }
    }

    public dxScript Script
    {
        get
        {
            return script;
        }

        // Assigning the same instance again is ignored. Any other value goes through Dispatch,
        // which starts it at once when nothing is running or queues it behind a transition out.
        set
        {
            bool scriptChanged = false;
            if (script == null)
            {
                scriptChanged = true;
            }
            else
            {
                scriptChanged = !object.ReferenceEquals(script, value);
            }

            if (scriptChanged)
            {
                dxScript newScript = value;
                Dispatch(ref newScript);
            }
        }
    }

    public dxScript PreviousScript
    {
        get
        {
            return previousScript;
        }
    }

    public dxScript NextScript
    {
        get
        {
            return nextScript;
        }
    }

    /// <summary>
    /// Returns false and leaves the reason in LastError on any failure. Owner must be set first and
    /// must sit inside a Form, which the loop finds by following Parent links.
    /// </summary>
    public bool Create()
    {
        created = false;

        try
        {
            // Find the parent form of this control
            Control parent = Owner;
            do
            {
                if (parent is Form)
                {
                    form = (Form)parent;
                }
                else
                {
                    parent = parent.Parent;
                }
            }
            while (form == null);

            // set width and height to client of window if windowed
            if (presentParameters.Windowed)
            {
                // In windowed mode the back buffer matches the control's client area, and any
                // Width or Height set earlier is overwritten.
                width = Owner.ClientSize.Width;
                height = Owner.ClientSize.Height;
            }

            // check display mode, throw error if not supported
            if (!presentParameters.Windowed)
            {
                // Full-screen mode needs a display mode with the requested size.
                if (!IsDisplayModeOkay(width, height, depth))
                {
                    throw new Exception("Display mode not supported.");
                }
            }

            // set initial display mode properties
            switch (depth)
            {
                case 16:
                    presentParameters.BackBufferFormat = Format.R5G6B5;
                    break;

                case 32:
                    presentParameters.BackBufferFormat = Format.X8R8G8B8;
                    break;
            }

            presentParameters.BackBufferWidth = width;
            presentParameters.BackBufferHeight = height;
            presentParameters.DeviceWindow = Owner;

            // setup the device
            device = new Device(adapter, DeviceType.Hardware, Owner, createFlags, presentParameters);
            hD3DX = new D3DX();

            // store current render surface
            renderSurface = device.GetRenderTarget(0);

            // create resource manager
            scriptManager = new dxScriptManager(this);

            // hook up rendering method
            InitDevice();

            created = true;
        }
        catch (Direct3DXException d3drr)
        {
            errorMessage = d3drr.Message;
        }
        catch (Exception r)
        {
            errorMessage = r.Message;
        }

        return created;
    }

    /// <summary>
    /// Lets a user know the current device will be able to handle the loading of a graphic
    /// before it tries (thus reducing the risk of an error)
    /// </summary>
    /// <param name="iWidth"></param>
    /// <param name="iHeight"></param>
    /// <param name="iDepth"></param>
    /// <returns></returns>
    static public bool IsDisplayModeOkay(int iWidth, int iHeight, int iDepth)
    {
        try
        {
            foreach (AdapterInformation adapterInfo in Manager.Adapters)
            {
                foreach (DisplayMode displayModes in adapterInfo.SupportedDisplayModes)
                {
                    if (displayModes.Width == iWidth && displayModes.Height == iHeight)
                    {
                        return true;
                    }
                }
            }

            throw new Exception("No compatable resolution was found");
        }
        catch (Microsoft.DirectX.DirectXException directXException)
        {
            Console.WriteLine(directXException.Message);
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception.Message);
        }
        return false;
    }

    void InitDevice()
    {
        if (DeviceCreated != null)
            DeviceCreated(this);
    }

    /// <summary>
    /// With no current script, the new one starts at once in TransitionIn. Otherwise it is queued
    /// in nextScript and BeginTransitionOut is requested. If a TransitionOut is already running,
    /// only the queued script is replaced, so the latest request wins when the outgoing transition
    /// ends. In every case the idle clock restarts.
    /// </summary>
    void Dispatch(ref dxScript NewScript)
    {
        nextScript = NewScript;

        if (script == null)
        {
            scriptState = ScriptStates.TransitionIn;
            script = nextScript;
            nextScript = null;

            script.Start();
        }
        else
        {
            if (scriptState != ScriptStates.TransitionOut) //don't do anything if transition is already happening
            {
                scriptState = ScriptStates.BeginTransitionOut;
            }
        }
        PostInteraction();
    }

    public void StartVideo()
    {
        renderingVideo = true;
    }

    public void StopVideo()
    {
        renderingVideo = false;
    }

    public void VideoRender()
    {
        Render(true);
    }

    public void Render()
    {
        Render(false);
    }

    /// <summary>
    /// Does one frame of work. It updates the script and then, unless the form is minimized, tries
    /// device recovery and steps the state machine, drawing only when FromVideo matches the video
    /// mode. tick is the milliseconds since the last drawn frame, for example 16 when the previous
    /// draw was 16 ms ago. Exceptions from Update propagate after the re-entrancy guard is
    /// released; exceptions during drawing are written to the console.
    /// </summary>
    public void Render(bool FromVideo)
    {
        int tick = 0;

        if (script == null)
        {
            return;
        }

        if (rendering)
        {
            return;
        }
        rendering = true;

        if (lastRenderTime > 0)
        {
            tick = Environment.TickCount - lastRenderTime;
        }

        try
        {
            // Update runs on every call, including video calls and while the form is minimized, so
            // script logic keeps advancing even when nothing is drawn.
            script.Update(tick, FromVideo);
        }
        catch
        {
            rendering = false;
            throw;
        }

        // Nothing is drawn or recovered while the form is minimized.
        if (form.WindowState != FormWindowState.Minimized)
        {
            Recover();
            if (deviceLost == true)
            {
                rendering = false;
                return;
            }

            try
            {
                switch (scriptState)
                {
                    case ScriptStates.Normal:
                        {
                            if (renderingVideo == FromVideo)
                            {
                                CalculateFPS();
                                script.Draw(tick);
                                lastRenderTime = Environment.TickCount;
                            }
                            break;
                        }
                    case ScriptStates.TransitionIn:
                        {
                            if (renderingVideo == FromVideo)
                            {
                                CalculateFPS();
                                transitionInFinished = false;
                                script.TransitionIn(tick, ref transitionInFinished);
                                lastRenderTime = Environment.TickCount;
                                if (transitionInFinished)
                                {
                                    scriptState = ScriptStates.Normal;
                                }
                            }
                            break;
                        }
                    case ScriptStates.BeginTransitionOut:
                        {
                            // The switch to TransitionOut, like the script swap below, happens
                            // only on non-video calls, so neither one interleaves with a video
                            // frame.
                            if (FromVideo == false)
                            {
                                script.BeginTransitionOut();
                                scriptState = ScriptStates.TransitionOut;
                                transitionOutFinished = false;
                            }
                            break;
                        }
                    case ScriptStates.TransitionOut:
                        {
                            if (renderingVideo == FromVideo)
                            {
                                CalculateFPS();
                                transitionOutFinished = false;
                                script.TransitionOut(tick, ref transitionOutFinished);
                                lastRenderTime = Environment.TickCount;
                            }
                            // Checked outside the draw condition because a video call may have set
                            // the finished flag; the next non-video call then completes the swap.
                            if (transitionOutFinished)
                            {
                                if (FromVideo == false)
                                {
                                    scriptState = ScriptStates.TransitionIn;
                                    script.Stop();
                                    // The outgoing script becomes PreviousScript, and the queued
                                    // one starts in TransitionIn.
                                    previousScript = script;
                                    script = nextScript;
                                    nextScript = null;
                                    script.Start();
                                }
                            }
                            break;
                        }
                }
            }
            catch (Microsoft.DirectX.DirectXException DirectXEx)
            {
                Console.WriteLine("dxCanvas.Render() DirectXException: " + DirectXEx.ToString());
            }
            catch (Exception Ex)
            {
                Console.WriteLine("dxCanvas.Render() Exception: " + Ex.ToString());
            }
        }

        // Idle timeout: once more than TimeoutInterval seconds pass since the last interaction, a
        // non-video call switches to TimeoutScript unless it is already current. A lastTime
        // greater than the current tick means TickCount has wrapped around, which also triggers
        // the switch. For example, with the default 120 s and lastTime 5000, the switch fires once
        // TickCount passes 125000.
        if (TimeoutEnabled)
        {
            if (TimeoutScript != null)
            {
                if (!object.ReferenceEquals(Script, TimeoutScript))
                {
                    if (lastTime == 0)
                        lastTime = Environment.TickCount;
                    if ((lastTime > Environment.TickCount || ((Environment.TickCount - lastTime) > (TimeoutInterval * 1000))) && !FromVideo)
                    {
                        Script = TimeoutScript;
                    }
                }
            }
        }

        rendering = false;
    }

    /// <summary>
    /// A lost device is only flagged here; the next Render attempts recovery.
    /// </summary>
    public void Present()
    {
        try
        {
            device.Present();
        }
        catch (DeviceLostException)
        {
            deviceLost = true;
        }
    }

    /// <summary>
    /// While the device is lost, a DeviceLostException from TestCooperativeLevel means it cannot be
    /// reset yet, so the flag stays set and Render tries again on the next frame. A
    /// DeviceNotResetException means a reset is possible: the device is reset with the current
    /// PresentParameters, and the script manager then reloads graphics.
    /// </summary>
    void Recover()
    {
        if (deviceLost == true)
        {
            try
            {
                device.TestCooperativeLevel();
            }
            catch (DeviceLostException)
            {
                // if the device was lost, do not attempt to recover yet                
            }
            catch (DeviceNotResetException)
            {
                try
                {
                    // if the device can be reset, then reset it
                    device.Reset(new PresentParameters[] { PresentParameters });
                    deviceLost = false;
                    scriptManager.LoadGraphics();
                }
                catch (DeviceLostException)
                {
                    // if the device was lost, do not attempt to restore
                }
            }
        }
    }

    public void KeyDown(object sender, KeyEventArgs e)
    {
        PostInteraction();
        if (script != null)
            script.KeyDown(sender, e);
    }

    public void KeyUp(object sender, KeyEventArgs e)
    {
        PostInteraction();
        if (script != null)
            script.KeyUp(sender, e);
    }

    public void KeyPress(object sender, KeyPressEventArgs e)
    {
        PostInteraction();
        if (script != null)
            script.KeyPress(sender, e);
    }

    public void MouseDown(object sender, MouseEventArgs e)
    {
        PostInteraction();
        if (script != null)
            script.MouseDown(sender, e);
    }

    /// <summary>
    /// Mouse movement alone does not count as interaction, so it never puts off the idle timeout.
    /// </summary>
    public void MouseMove(object sender, MouseEventArgs e)
    {
        if (script != null)
            script.MouseMove(sender, e);
    }

    public void MouseUp(object sender, MouseEventArgs e)
    {
        PostInteraction();
        if (script != null)
            script.MouseUp(sender, e);
    }

    public void WndProc(ref System.Windows.Forms.Message m)
    {
        if (script != null)
        {
            // Window messages are passed to the script while holding a lock on this canvas.
            lock (this)
            {
                script.WndProc(ref m);
            }
        }
    }

    /// <summary>
    /// Stops the current script, releases the stored render surface and the device, then drops
    /// every script reference and disposes the script manager. Errors while stopping or releasing
    /// are only logged. Using the canvas again needs Owner to be set and Create to be called.
    /// </summary>
    public void Dispose()
    {
        // shut down the current script
        if (script != null)
        {
            try
            {
                script.Stop();
            }
            catch (Direct3DXException d3DXEx)
            {
                Console.WriteLine(d3DXEx.Message);
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.Message);
            }
        }

        // kill the device
        try
        {
            if (renderSurface != null)
                renderSurface.Dispose();
            device.Dispose();
        }
        catch (Direct3DXException d3DXEx)
        {
            Console.WriteLine(d3DXEx.ToString());
        }
        catch (Exception Ex)
        {
            Console.WriteLine(Ex.ToString());
        }

        script = null;
        previousScript = null;
        nextScript = null;

        TimeoutScript = null;
        if (scriptManager != null)
            scriptManager.Dispose();
        scriptManager = null;

        renderSurface = null;
        device = null;
        hD3DX = null;
        form = null;
        Owner = null;
    }
  
    /// <summary>
    /// For example, 180 degrees gives π, and π radians gives 180 degrees.
    /// </summary>
    public static float DegreesToRadians(float Degrees)
    {
        return Degrees * (float)Math.PI / 180.0f;
    }

    public static float RadiansToDegrees(float Radians)
    {
        return Radians * 180.0f / (float)Math.PI;
    }



    /// <summary>
    /// Reads the back buffer of the created device and saves it in the given format. The surface is
    /// disposed on both paths, and any failure returns false.
    /// </summary>
    public bool CaptureScreenshot(string Filename, ImageFileFormat ImageFormat)
    {
        // Take image
        Surface TakenImage = null;
        try
        {
            TakenImage = Device.GetBackBuffer(0, 0, BackBufferType.Mono);

            // Save image
            SurfaceLoader.Save(Filename, ImageFormat, TakenImage);

            // Cleanup
            TakenImage.Dispose();
        }
        catch
        {
            if (TakenImage != null)
                TakenImage.Dispose();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the back buffer surface, or null if it cannot be read; the caller is responsible for
    /// disposing it.
    /// </summary>
    public Surface GetScreenShot()
    {
        // Take image
        try
        {
            return Device.GetBackBuffer(0, 0, BackBufferType.Mono);

        }
        catch
        {
        }
        return null;
    }

    public bool CaptureScreenshot(string Filename)
    {
        return CaptureScreenshot(Filename, ImageFileFormat.Bmp);
    }

    /// <summary>
    /// Writes a JPEG into a Capture folder under the startup path, named by adapter number and the
    /// first unused four-digit index. For example, on adapter 0 with 0_0000.jpg and 0_0001.jpg
    /// present, the file becomes 0_0002.jpg.
    /// </summary>
    public bool CaptureScreenShot()
    {
        string Filename = null;
        int FilenameIndex = 0;

        // create the Capture folder under the startup path if it does not exist
        if (!System.IO.Directory.Exists(Application.StartupPath + "\\Capture"))
        {
            System.IO.Directory.CreateDirectory(Application.StartupPath + "\\Capture");
        }

        do
        {
            Filename = Application.StartupPath + "\\Capture\\" + adapter.ToString() + "_" + FilenameIndex.ToString("0000") + ".jpg";
            FilenameIndex++;

        }
        while (System.IO.File.Exists(Filename));

        return (CaptureScreenshot(Filename, ImageFileFormat.Jpg));
    }

}
