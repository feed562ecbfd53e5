using System;

public class dxFrameRateMeter
{
    int LastFrameTime;
    float frameRate;
    int interval;
    
    public dxFrameRateMeter()
    {   
    }
    public dxFrameRateMeter(float FramesPerSecond)
    {
        frameRate = FramesPerSecond;
        interval = (int)(1000.0f / frameRate);
    }

    public int Interval
    {
        get
        {
            return interval;
        }
    }
    public float FrameRate
    {
        get
        {
            return frameRate;
        }
        set
        {
            LastFrameTime = 0;
            frameRate = value;
            interval = (int)(1000.0f / frameRate);
        }
    }
    public bool Advance()
    {
        bool AdvanceFrame=false;

        if (LastFrameTime == 0)
        {
            AdvanceFrame=true;
        }
        else
        {
            if (Environment.TickCount - LastFrameTime >= Interval)
            {
                AdvanceFrame = true;
            }
        }

        if (AdvanceFrame)
        {
            LastFrameTime = Environment.TickCount;
        }
        return AdvanceFrame;
    }
}
