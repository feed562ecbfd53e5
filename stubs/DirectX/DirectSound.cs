// Stand-in for Managed DirectX 9's Microsoft.DirectX.DirectSound, which runs on Windows only. Only the members
// TorvoVex calls. A buffer reads its WAV file's header (frequency, length) and keeps its play state; no sound is out.
using System;
using System.IO;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel { Priority = 2 }
    [Flags] public enum BufferPlayFlags { Default = 0, Looping = 1 }

    public class Device : IDisposable
    {
        public void SetCooperativeLevel(IntPtr owner, CooperativeLevel level) { }
        public void Dispose() { }
    }

    public class BufferDescription : IDisposable
    {
        public bool ControlVolume, ControlFrequency, CanGetCurrentPosition, GlobalFocus;
        public void Dispose() { }
    }

    public struct BufferStatus
    {
        public bool Playing { get; internal set; }
    }

    public class SecondaryBuffer : IDisposable
    {
        int bytesPerSecond;
        int length;
        int startTime = -1;
        bool looping;

        public int Frequency { get; set; }
        public int Volume { get; set; }

        public SecondaryBuffer(string fileName, BufferDescription desc, Device parent)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(fileName.Replace('\\', '/'))))
            {
                if (new string(r.ReadChars(4)) != "RIFF") throw new DirectXException("Not a WAV file: " + fileName);
                r.ReadBytes(8);
                while (length == 0)
                {
                    string chunk = new string(r.ReadChars(4));
                    int size = r.ReadInt32();
                    if (chunk == "fmt ")
                    {
                        r.ReadInt16();
                        r.ReadInt16();
                        Frequency = r.ReadInt32();
                        bytesPerSecond = r.ReadInt32();
                        r.ReadBytes(size - 12);
                    }
                    else if (chunk == "data")
                        length = size;
                    else
                        r.ReadBytes(size);
                }
            }
        }

        int Elapsed
        {
            get { return (int)((long)(Environment.TickCount - startTime) * bytesPerSecond / 1000); }
        }

        public BufferStatus Status
        {
            get
            {
                BufferStatus s = new BufferStatus();
                s.Playing = startTime != -1 && (looping || Elapsed < length);
                return s;
            }
        }

        public void Play(int priority, BufferPlayFlags flags)
        {
            looping = (flags & BufferPlayFlags.Looping) != 0;
            startTime = Environment.TickCount;
        }

        public void Stop()
        {
            startTime = -1;
        }

        public void GetCurrentPosition(out int currentPlayPosition, out int currentWritePosition)
        {
            currentPlayPosition = !Status.Playing ? 0 : length == 0 ? 0 : Elapsed % length;
            currentWritePosition = currentPlayPosition;
        }

        public void Dispose() { }
    }
}
