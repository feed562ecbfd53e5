using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace TorvoVex
{
    class clsMultiStateButton
    {
        int selected;
        List<dxImageViewer> images;
        Device device;

        public clsMultiStateButton(Device Device)
        {
            device = Device;
            images = new List<dxImageViewer>();
        }

        public void Dispose()
        {
            Clear();
            images = null;
            device = null;
        }
        public dxImageViewer Add(string FileName)
        {
            dxImageViewer viewer = new dxImageViewer(device);
            viewer.FileName = FileName;
            viewer.Load();
            viewer.Image.Preload();
            images.Add(viewer);
            return viewer;
        }
        public void Clear()
        {
            if (images.Count > 0)
            {
                for (int i = 0; i < images.Count; i++)
                {
                    images[i].Dispose();
                    images[i]=null;
                }
                images.Clear();
            }
            selected = 0;
        }
        public float X
        {
            get
            {
                if (images.Count == 0)
                {
                    return 0.0f;
                }
                else
                {
                    return images[0].X;
                }        
            }
            set
            {
                if (images.Count > 0)
                {
                    for (int i = 0; i<images.Count; i++)
                    {
                        images[i].X = value;
                    }
                }
            }
        }
        public float Y
        {
            get
            {
                if (images.Count == 0)
                {
                    return 0.0f;
                }
                else
                {
                    return images[0].Y;
                }
            }
            set
            {
                if (images.Count > 0)
                {
                    for (int i = 0; i < images.Count; i++)
                    {
                        images[i].Y = value;
                    }
                }
            }
        }
        public int Width
        {
            get
            {
                if (images.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return images[0].Width;
                }
            }
        }
        public int Height
        {
            get
            {
                if (images.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return images[0].Height;
                }
            }
        }
        public int Selected
        {
            get
            {
                return selected;
            }
            set
            {
                if (images.Count > 0 && value >= 0 & value < images.Count)
                {
                    selected = value;
                }
            }
        }
        public int TouchPadding 
        {
            get
            {
                if (images.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return images[0].TouchPadding;
                }
            }
            set
            {
                if (images.Count > 0)
                {
                    images[0].TouchPadding = value;
                }
            }
        }
        public int Alpha
        {
            get
            {
                if (images.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return images[0].Alpha;
                }
            }
            set
            {
                if (images.Count > 0)
                {
                    for (int i = 0; i < images.Count; i++)
                    {
                        images[i].Alpha=value;
                    }
                }
            }
        }
        public void Draw()
        {
            if (images.Count == 0)
            {
                return;
            }
            images[selected].Draw();
        }
        public bool MouseDown(MouseEventArgs e)
        {
            if (images.Count == 0)
            {
                return false;
            }
            return images[0].MouseDown(e);
        }
        public bool MouseUp(MouseEventArgs e)
        {
            if (images.Count == 0)
            {
                return false;
            }
            return images[0].MouseUp(e);
        }
    }
}
