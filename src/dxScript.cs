using System;
using System.Windows.Forms;

/// <summary>
/// dxScript is the base of every screen that dxCanvas renders. A script is registered with the
/// dxScriptManager, which initializes it with the canvas and loads its graphics; the canvas then
/// calls Start, Update, Draw and the transitions, and hands it the input.
/// </summary>
public class dxScript
{
    public string Name = "";
    public dxCanvas Canvas;

    public virtual void Initialize(dxCanvas Canvas)
    {
        this.Canvas = Canvas;
    }

    public virtual void Dispose() { }
    public virtual void LoadGraphics() { }
    public virtual void Start() { }
    public virtual void Stop() { }
    public virtual void Update(int TicksSinceLastDraw, bool FromVideo) { }
    public virtual void Draw(int TicksSinceLastDraw) { }

    public virtual void TransitionIn(int TicksSinceLastDraw, ref bool Finished)
    {
        Draw(TicksSinceLastDraw);
        Finished = true;
    }

    public virtual void BeginTransitionOut() { }

    public virtual void TransitionOut(int TicksSinceLastDraw, ref bool Finished)
    {
        Draw(TicksSinceLastDraw);
        Finished = true;
    }

    public virtual void KeyDown(object sender, KeyEventArgs e) { }
    public virtual void KeyUp(object sender, KeyEventArgs e) { }
    public virtual void KeyPress(object sender, KeyPressEventArgs e) { }
    public virtual void MouseDown(object eventSender, MouseEventArgs eventArgs) { }
    public virtual void MouseMove(object eventSender, MouseEventArgs eventArgs) { }
    public virtual void MouseUp(object eventSender, MouseEventArgs eventArgs) { }
    public virtual void WndProc(ref Message m) { }
}
