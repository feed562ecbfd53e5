/*
 * Makes an image grow and shrink back when Bounce is called. Bounce starts an ease-in tween from
 * Scale to 1.5 times Scale. When that finishes, Draw reverses it with an ease-out and clears
 * bouncing, so it reverses only once. Every Draw applies the tween's current value as the image
 * scale.
 */
using System;
using Microsoft.DirectX.Direct3D;

 class dxBouncingImage : dxImageViewer
{
    public float Scale = 1;

    float currentScale;
    bool bouncing;
    int startTime;
    dxTween twBounce;

    public dxBouncingImage(Device Device)
        : base (Device)
    {
        twBounce = new dxTween();
    }

    public override void Dispose()
    {
        twBounce = null;
        base.Dispose();
    }

    public void Bounce(int Duration)
    {
        currentScale = Scale;
        bouncing = true;
        startTime = Environment.TickCount;
        twBounce.EaseType = dxTween.EaseTypes.RegularIn;
        twBounce.Begin = Scale;
        // For example, a Scale of 1 grows to 1.5 and then returns to 1.
        twBounce.End = Scale * 1.5f;
        twBounce.Duration = Duration;
    }

    internal override void Draw()
    {
        if (bouncing && twBounce.Finished)
        {
            twBounce.Reverse();
            twBounce.EaseType = dxTween.EaseTypes.RegularOut;
            bouncing = false;
        }
        currentScale = twBounce.Calculate();
        // Assigning base.Scale also sets ScaleX and ScaleY, which the base Draw uses in its
        // transform.
        base.Scale = currentScale;
        base.Draw();
    }
}
