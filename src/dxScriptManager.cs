/*
 * Keeps a list of named scripts for one canvas, storing and comparing names in lower case so
 * lookups ignore case; duplicate names are allowed and the first match wins.
 */
using System;
using System.Collections.Generic;

public class dxScriptManager {
    private List<dxScript> listScripts;
    private dxCanvas canvas;

    public dxScriptManager(dxCanvas Canvas) {
        canvas = Canvas;
        listScripts = new List<dxScript>();
    }

    public void Dispose() {
        if(listScripts != null) {
            foreach(dxScript scr in listScripts) {
                if(scr != null) {
                    scr.Dispose();
                }
            }
            listScripts.Clear();
            listScripts = null;
            canvas = null;
        }
    }

    public dxScript Add(dxScript Script) {
        return Add(Script, "");
    }

    public dxScript Add(dxScript Script, string Name) {
        Script.Name = Name.ToLower();
        listScripts.Add(Script);
        return Script;
    }

    public dxScript Script(string Name) {
        foreach(dxScript scr in listScripts) {
            if(scr.Name == Name.ToLower()) {
                return scr;
            }
        }
        return null;
    }

    /// <summary>
    /// Binds each script to the canvas and then loads its graphics, so calling LoadGraphics
    /// afterwards loads them a second time.
    /// </summary>
    public void Initialize() {
        foreach(dxScript scr in listScripts) {
            scr.Initialize(canvas);
            scr.LoadGraphics();
        }
    }

    public void LoadGraphics() {
        foreach(dxScript scr in listScripts) {
            scr.LoadGraphics();
        }
    }

    /// <summary>
    /// An unknown name leaves the canvas script unchanged, just as Script returns null for it.
    /// </summary>
    public void Select(string Name) {
        int i;

        if(listScripts.Count > 0) {
            for(i = 0; i <= listScripts.Count - 1; i++) {
                if(listScripts[i].Name == Name.ToLower()) {
                    canvas.Script = listScripts[i];
                    break;
                }
            }
        }
    }
}
