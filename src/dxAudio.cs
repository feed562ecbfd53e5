/*
 * Plays one sound file through a DirectSound secondary buffer, on a device tied to a window at
 * Priority cooperative level. Load replaces any existing buffer and records the file's own
 * frequency, which Play uses as the base for pitch changes. Play, Stop, Volume, Position and
 * IsPlaying do nothing or return 0 or false when no buffer is loaded.
 */
using System;
using System.IO;
using Microsoft.DirectX.DirectSound;

// Custom Audio Class.
//

public class dxAudio {
    public bool Loop;
    public string FileName;
    public int FadeStepSpeed;
    public int VolumeLimit;

    private int hOriginalFrequency;
    private Device dxaDevice;
    private SecondaryBuffer audBuffer;
    private BufferDescription BufferDesc;

    public dxAudio(IntPtr WindowHandle) {
        dxaDevice = new Device();
        BufferDesc = new BufferDescription();
        dxaDevice.SetCooperativeLevel(WindowHandle, CooperativeLevel.Priority);
    }

    public void Dispose() {
        if(audBuffer != null) {
            audBuffer.Dispose();
            audBuffer = null;
        }
        dxaDevice.Dispose();
        BufferDesc.Dispose();
        dxaDevice = null;
        BufferDesc = null;
    }

    public int OriginalFrequency {
        get { return hOriginalFrequency; }
    }

    public int Volume {
        get { if(audBuffer != null) { return audBuffer.Volume; } else { return 0; } }
        set { if(audBuffer != null) { audBuffer.Volume = value; } }
    }

    public bool Load() {
        return Load("");
    }

    public bool Load(string FileName) {
        try {
            //Load sound file into buffer
            if(FileName != "") {
                this.FileName = FileName;
            }

            // An empty argument reuses the stored FileName; a missing file returns false and keeps
            // the current buffer, while an exception after the old buffer is released returns
            // false with no buffer.
            if(!File.Exists(this.FileName)) {
                return false;
            }

            if(audBuffer != null) {
                audBuffer.Stop();
                audBuffer.Dispose();
                audBuffer = null;
            }

            BufferDesc.ControlVolume = true;
            BufferDesc.ControlFrequency = true;
            BufferDesc.CanGetCurrentPosition = true;
            // GlobalFocus keeps the sound audible when the window loses focus.
            BufferDesc.GlobalFocus = true;

            audBuffer = new SecondaryBuffer(this.FileName, BufferDesc, dxaDevice);
            hOriginalFrequency = audBuffer.Frequency;

            return true;
        } catch(Exception) {
        }
        return false;
    }

    public void Play() {
        Play(0);
    }

    public void Play(int FrequencyAdjustment) {
        if(audBuffer == null) {
            return;
        }

        // Pitch is an offset from the file's rate, e.g. 44100 Hz plus 2205 plays at 46305 Hz.
        audBuffer.Frequency = hOriginalFrequency + FrequencyAdjustment;

        if(Loop) {
            audBuffer.Play(0, BufferPlayFlags.Looping);
        } else {
            audBuffer.Play(0, BufferPlayFlags.Default);
        }
    }

    public void Stop() {
        if(audBuffer != null) {
            audBuffer.Stop();
        }
    }

    public int Position {
        get {
            int playPos = 0;
            int writePos = 0;
            if(audBuffer != null) {
                // Reports the play cursor in bytes from the buffer start.
                audBuffer.GetCurrentPosition(out playPos, out writePos);
            }
            return playPos;
        }
    }

    public bool IsPlaying {
        get {
            if(audBuffer == null) {
                return false;
            }
            return audBuffer.Status.Playing;
        }
    }
}
