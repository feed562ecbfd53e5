using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

/// <summary>
/// Caches one dxImage per file name. Slots freed by persistence are reused before the list grows.
/// </summary>
public class dxImageManager
{
    public delegate void ImageAddedEventHandler();

    public string Tag;

    public struct ImageInfo
    {
        public string FileName;
        public dxImage Image;
        public Persistences Persistence;
    }

    public enum Persistences
    {
        None,
        Temporary,
        Permanent
    }


    ImageInfo[] ImageList;
    /// <summary>
    /// hCount counts every slot, including ones emptied by Clear(Persistences), so Count does not
    /// shrink when images are freed.
    /// </summary>
    int hCount;
    Device hDevice;
    public event ImageAddedEventHandler ImageAdded;


    #region "Initialize, Dispose"


    public dxImageManager(ref Device Device)
    {
        hDevice = Device;
    }


    public void Dispose()
    {
        this.Clear();
        this.hDevice = null;
    }


    #endregion
    #region "Methods"

    /// <summary>
    /// Fully delete the contents of the control
    /// </summary>
    public void Clear()
    {
        int n = 0;

        if (hCount > 0)
        {
            // Disposes every image, then drops the whole list.
            while (n <= hCount - 1)
            {
                if (ImageList[n].Image != null)
                    ImageList[n].Image.Dispose();
                ImageList[n].Image = null;
                ImageList[n].FileName = "";
                n += 1;
            }

            ImageList = null;
            hCount = 0;
        }
    }


    /// <summary>
    /// Delete all the images with this persestence
    /// </summary>
    public void Clear(Persistences Persistence)
    {
        int n = 0;

        if (hCount > 0)
        {
            while (n <= hCount - 1)
            {
                // Frees the image but keeps the slot. Its blank FileName stops it matching a
                // lookup, and Add can refill it.
                if (ImageList[n].Persistence == Persistence)
                {
                    if (ImageList[n].Image != null)
                        ImageList[n].Image.Dispose();
                    ImageList[n].Image = null;
                    ImageList[n].Persistence = dxImageManager.Persistences.None;
                    ImageList[n].FileName = "";
                }
                n += 1;
            }
        }
    }

    #endregion
    #region "Add Methods"

    /// <summary>
    /// Add an image to the manager using the default of temporary persistence. Return the image handle
    /// </summary>
    public dxImage Add(string FileName)
    {
        return Add(FileName, false, Persistences.Temporary);
    }

    /// <summary>
    /// Add an image to the manager using the the default of temporary persistence, and specified preloading. Return the image handle
    /// </summary>
    public dxImage Add(string FileName, bool Preload)
    {
        return Add(FileName, Preload, Persistences.Temporary);
    }

    /// <summary>
    /// Add an image to the manager specifying preloading and persistence. Return a handle to the image
    /// </summary>
    public dxImage Add(string FileName, bool Preload, Persistences Persistence)
    {
        int Pos = 0;
        int n = 0;


        // The key is the lowercased file name without its folder. Two files with the same name in
        // different folders therefore share one entry.
        string s = ParseFileName(FileName).ToLower();
        if (hCount > 0)
        {
            for (n = 0; n <= hCount - 1; n++)
            {
                if (ImageList[n].FileName == s)
                {
                    if (ImageList[n].Image != null)
                    {
                        // For a cached entry, the requested Persistence and Preload are ignored;
                        // the image is only reloaded if it is not loaded.
                        if (!ImageList[n].Image.Loaded)
                            ImageList[n].Image.Load();
                        return ImageList[n].Image;
                    }
                }
            }
        }


        // Reuses the first emptied slot before appending a new one.
        Pos = -1;
        if (hCount > 0)
        {
            for (n = 0; n <= hCount - 1; n++)
            {
                if (ImageList[n].Image == null)
                {
                    Pos = n;
                    break;
                }
            }
        }

        if (Pos == -1)
        {
            Pos = hCount;
            hCount += 1;
        }

        // The list grows by exactly one slot when no freed slot is available.
        if (ImageList == null || Pos >= ImageList.Length)
            Array.Resize(ref ImageList, Pos + 1);

        // a new one.. add it
        ImageList[Pos].Image = new dxImage(hDevice);
        // The image keeps the full path, while the list keeps only the short key.
        ImageList[Pos].Image.FileName = FileName;
        ImageList[Pos].Persistence = Persistence;
        ImageList[Pos].FileName = s;
        ImageList[Pos].Image.Load();
        if (Preload)
            ImageList[Pos].Image.Preload();


        if (this.ImageAdded != null)
            this.ImageAdded();
        return ImageList[Pos].Image;
    }

    #endregion
    #region "Images"

    /// <summary>
    /// Return the number of images in the list
    /// </summary>
    public int Count
    {
        get { return hCount; }
    }

    /// <summary>
    /// Return the Image that is held within the specified position in the control
    /// </summary>
    public dxImage Item(int Pos)
    {
        if ((hCount > 0) && (Pos >= 0) && (Pos < hCount))
        {
            return ImageList[Pos].Image;
        }
        return null;
    }

    /// <summary>
    /// Return the Image that is associated with this file name
    /// </summary>
    public dxImage Item(string FileName)
    {
        int Pos = 0;

        if (hCount > 0)
        {
            for (Pos = 0; Pos <= hCount - 1; Pos++)
            {
                // Compares against the stored key, so callers must pass the bare file name. A full
                // path will not match.
                if (ImageList[Pos].FileName.ToLower() == FileName.ToLower())
                    return ImageList[Pos].Image;
            }
        }
        return null;
    }

    /// <summary>
    /// Return true if this image exists in the manager
    /// </summary>
    public bool Exists(string FileName)
    {
        int Pos = 0;

        if (hCount > 0)
        {
            for (Pos = 0; Pos <= hCount - 1; Pos++)
            {
                if (ImageList[Pos].FileName.ToLower() == FileName.ToLower())
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Return the file name of the imge in the specified position in the control list
    /// </summary>
    public string FileName(int Pos)
    {
        if ((hCount > 0) && (Pos >= 0) && (Pos < hCount))
        {
            return ImageList[Pos].FileName;
        }
        return "";
    }

    /// <summary>
    /// Return the name of the file (stripped of the path)
    /// </summary>
    public static string ParseFileName(string FilePath)
    {
        int n = 0;

        if (!(string.IsNullOrEmpty(FilePath)))
        {
            n = FilePath.Length - 1;
            // Only backslashes split the path. For example, "C:\img\a.png" gives "a.png". Index 0
            // is never tested, so a lone leading backslash is kept.
            while (n > 0)
            {
                if (FilePath.Substring(n, 1) == "\\")
                {
                    return FilePath.Substring(n + 1);
                }
                n -= 1;
            }
            return FilePath;
        }
        return "";
    }

    #endregion

}
