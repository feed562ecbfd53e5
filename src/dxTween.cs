/*
 * Moves a float from a start value to an end value over a fixed number of ticks, shaping the path
 * with the easing curve chosen in EaseType. The object holds a tick counter, the start, the change
 * (end minus start), the duration and the last computed value. Each call to Calculate advances the
 * counter by one, evaluates the chosen curve and stores the result in Value. Setting Begin,
 * Change, Duration or End sets the counter back to 0, so the next Calculate starts a fresh run.
 * Static helpers give the straight-line distance between two points.
 */
using System;
using System.Drawing;

public class dxTween
{
    public enum EaseTypes
    {
        None,
        RegularIn,
        RegularOut,
        RegularInOut,
        CubicIn,
        CubicOut,
        CubicInOut,
        StrongIn,
        StrongOut,
        StrongInOut,
        SineIn,
        SineOut,
        SineInOut,
        BounceIn,
        BounceOut,
        BounceInOut
    }


    //Timer counts by whatever ticks you are on, also reset to 0 from Reset
    private int Time = 0;
    //The calculated value
    private float hValue;
    //The beginning of the change
    private float hBegin;
    //The end of the change
    private float hChange;
    //The duration of the change
    private int hDuration;
    //EaseType - see enumerator for ease types
    public EaseTypes EaseType = EaseTypes.CubicInOut;

    /// <summary>
    /// Leaves every range field at 0; with Duration 0, Calculate never evaluates a curve and just
    /// returns Value.
    /// </summary>
    public dxTween()
    {
    }

    public dxTween(float nBegin, float nEnd, int nDuration, EaseTypes Ease)
    {
        hBegin = nBegin;
        // End is stored as a change relative to hBegin, so hBegin must be assigned first; begin 10
        // and end 30 give a change of 20.
        End = nEnd;
        hDuration = nDuration;
        EaseType = Ease;
    }

    //Change the beginning
    public float Begin
    {
        get { return hBegin; }
        set
        {
            hBegin = value;
            // Only Time is cleared here, not Value, and the stored change is kept, so moving Begin
            // also moves End: with Begin 10 and End 30, setting Begin to 0 makes End read 20.
            this.Time = 0;
        }
    }
    //Change the end of the tween
    public float Change
    {
        get { return hChange; }
        set
        {
            hChange = value;
            this.Time = 0;
        }
    }
    //Change the time for the tween to take
    public int Duration
    {
        get { return hDuration; }
        set
        {
            hDuration = value;
            this.Time = 0;
        }
    }
    public float End
    {
        get { return this.hBegin + this.hChange; }
        set
        {
            // Recomputes the change from the current Begin, so End is only correct if Begin is
            // already final.
            hChange = value - this.hBegin;
            this.Time = 0;
        }
    }
    //Seed a value
    public float Seed
    {
        set
        {
            // Begin goes first so End yields a change of 0; Calculate then keeps returning this
            // value, and Value is set directly so it reads correctly before any Calculate.
            this.Begin = value;
            this.End = value;
            this.hValue = value;
        }
    }
    //Get the calculated value
    public float Value
    {
        get { return this.hValue; }
        // Writing Value leaves Time and the range alone; the next Calculate within Duration
        // overwrites it.
        set { this.hValue = value; }
    }
    //Reset
    public void Reset()
    {
        Time = 0;
    }
    //Has the tween finished
    public bool Finished
    {
        // Calculate holds Time at Duration once passed, so this stays true after the run; a fresh
        // tween with Duration 0 reads as finished.
        get { return Time == Duration; }
    }
    //Reverse the whole tween
    public void Reverse()
    {
        // With Begin 10 and End 30, Begin becomes 30 and End 10, giving a change of -20; both
        // setters also reset Time.
        float i = Begin;
        Begin = End;
        End = i;
    }
    //Reverse the tween from the current Value
    public void ReverseFromHere()
    {
        float i = Begin;
        // Starts from wherever the tween currently is and heads back to the old start, so a
        // half-finished run turns around without jumping.
        Begin = this.hValue;
        End = i;
    }
    //Calculate the tween. You need to call this in a loop until you have reached the desired value
    public float Calculate()
    {
        // Time is advanced before evaluating, so the first call uses t = 1 and never returns Begin
        // itself; the call where Time equals Duration returns End.
        Time += 1;

        if (Time <= Duration)
        {
            switch (EaseType)
            {
                case EaseTypes.None:
                    this.hValue = EaseNone(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.RegularIn:
                    this.hValue = RegularIn(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.RegularOut:
                    this.hValue = RegularOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.RegularInOut:
                    this.hValue = RegularInOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.CubicIn:
                    this.hValue = CubicIn(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.CubicOut:
                    this.hValue = CubicOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.CubicInOut:
                    this.hValue = CubicInOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.StrongIn:
                    this.hValue = StrongIn(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.StrongOut:
                    this.hValue = StrongOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.StrongInOut:
                    this.hValue = StrongInOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.SineIn:
                    this.hValue = SineIn(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.SineOut:
                    this.hValue = SineOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.SineInOut:
                    this.hValue = SineInOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.BounceIn:
                    this.hValue = BounceIn(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.BounceOut:
                    this.hValue = BounceOut(Time, Begin, Change, Duration);
                    break;
                case EaseTypes.BounceInOut:
                    this.hValue = BounceInOut(Time, Begin, Change, Duration);
                    break;
            }
        }
        else
        {
            // Past the end, Time is held at Duration and hValue is left unchanged, so further
            // calls keep returning the last value.
            Time = Duration;
        }

        return hValue;
    }

    /// <summary>
    /// Every curve takes elapsed ticks t, start b, change c and duration d, and returns b at t = 0
    /// and b + c at t = d. Here the value moves linearly; with b 10, c 20, d 4 and t 1 it gives 15.
    /// </summary>
    private float EaseNone(float t, float b, float c, float d)
    {
        //No Easing
        return c * t / d + b;
    }
    private float RegularIn(float t, float b, float c, float d)
    {
        return (float)(c * Math.Pow(t / d, 2.0) + b);
    }
    private float RegularOut(float t, float b, float c, float d)
    {
        t /= d;
        return -c * t * (t - 2.0f) + b;
    }
    private float RegularInOut(float t, float b, float c, float d)
    {
        // t is rescaled to 0..2; the first half accelerates over c/2, the second half shifts t
        // down by 1 and decelerates. With d 4 and t 2, t becomes 1, then 0, giving b + c/2.
        t /= d / 2.0f;

        if (t < 1.0f)
        {
            return c / 2.0f * t * t + b;
        }

        --t;

        return -c / 2.0f * (t * (t - 2) - 1.0f) + b;
    }
    private float CubicIn(float t, float b, float c, float d)
    {
        t /= d;
        return (float)(c * Math.Pow(t, 3) + b);
    }
    private float CubicOut(float t, float b, float c, float d)
    {
        t = t / d - 1.0f;
        return (float)(c * (Math.Pow(t, 3) + 1) + b);
    }
    private float CubicInOut(float t, float b, float c, float d)
    {
        t /= d / 2.0f;

        if (t < 1.0f)
        {
            return (float)(c / 2.0f * Math.Pow(t, 3.0f) + b);
        }

        // Shifts t into -1..0 so the cube is negative and adding 2 lands the result between c/2
        // and c.
        t -= 2.0f;

        return (float)(c / 2.0f * (Math.Pow(t, 3.0f) + 2) + b);
    }
    private float StrongIn(float t, float b, float c, float d)
    {
        t /= d;
        return (float)(c * Math.Pow(t, 5.0f) + b);
    }
    private float StrongOut(float t, float b, float c, float d)
    {
        t = t / d - 1;
        return (float)(c * (Math.Pow(t, 5.0f) + 1) + b);
    }
    private float StrongInOut(float t, float b, float c, float d)
    {
        t /= d / 2;

        if (t < 1.0f)
        {
            return (float)(c / 2.0f * Math.Pow(t, 5.0f) + b);
        }

        t -= 2.0f;

        return (float)(c / 2.0f * (Math.Pow(t, 5) + 2) + b);
    }
    private float SineIn(float t, float b, float c, float d)
    {
        return (float)(c * (1 - Math.Cos(t / d * (Math.PI / 2))) + b);
    }
    private float SineOut(float t, float b, float c, float d)
    {
        return (float)(c * Math.Sin(t / d * (Math.PI / 2)) + b);
    }
    private float SineInOut(float t, float b, float c, float d)
    {
        return (float)(c / 2.0f * (1 - Math.Cos((Math.PI) * t / d)) + b);
    }
    private float BounceOut(float t, float b, float c, float d)
    {
        t /= d;

        // Four parabola segments: the first rises to c at t = 1/2.75, and each later one dips
        // below c and returns. Each segment's lowest point is the added constant (.75, .9375,
        // .984375) times c.
        if (t < (1 / 2.75))
        {
            return (float)(c * (7.5625 * t * t) + b);
        }
        else if (t < (2 / 2.75))
        {
            t -= (float)(1.5 / 2.75);
            return (float)(c * (7.5625 * t * t + .75) + b);
        }
        else if (t < 2.5 / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return (float)(c * (7.5625 * t * t + .9375) + b);
        }
        else
        {
            t -= 2.625f / 2.75f;
            return (float)(c * (7.5625 * t * t + .984375) + b);
        }
    }
    private float BounceIn(float t, float b, float c, float d)
    {
        // Mirrors BounceOut in both time and value, so the bounces come at the start.
        return c - BounceOut(d - t, 0, c, d) + b;
    }
    private float BounceInOut(float t, float b, float c, float d)
    {
        // The first half runs BounceIn at double speed scaled to c/2; the second half runs
        // BounceOut the same way and adds c/2. With d 4 and t 3 it returns BounceOut(2, 0, c, 4) *
        // .5 + c/2 + b.
        if (t < d / 2)
        {
            return (float)(BounceIn(t * 2.0f, 0.0f, c, d) * .5 + b);
        }
        else
        {
            return (float)(BounceOut(t * 2 - d, 0.0f, c, d) * .5 + c * .5 + b);
        }
    }

    //Return the distance between two points
    public static float Distance(PointF Point1, PointF Point2)
    {
        return Distance(Point1.X, Point1.Y, Point2.X, Point2.Y);
    }
    //Return the distance between two points
    public static float Distance(float X1, float Y1, float X2, float Y2)
    {
        // Square root of the summed squared differences; (0, 0) to (3, 4) gives 5.
        return (float)Math.Abs(Math.Sqrt(Math.Pow(X2 - X1, 2.0) + Math.Pow(Y2 - Y1, 2.0)));
    }
}
