/*
 * Reads an image's width and height with FreeImage, which detects the file format itself. A failed
 * load shows a message box. Because the catch swallows every exception, a failure while reading
 * the size returns an empty Size.
 */
using System;
using System.IO;
using System.Drawing;
using FreeImageAPI;

namespace ImageToPDFLib.Util
{
    class ImageHelper
    {
        public static System.Drawing.Size GetDimensions(string path)
        {
            FREE_IMAGE_FORMAT format = FREE_IMAGE_FORMAT.FIF_UNKNOWN;
            // Passing FIF_UNKNOWN by ref lets LoadEx detect the format from the file.
            FIBITMAP dib = FreeImage.LoadEx(path, ref format);
            String error = String.Empty;
            System.Drawing.Size size = new System.Drawing.Size();
            try
            {
                if (dib.IsNull)
                {
                    if (error != null)
                    {
                        System.Windows.MessageBox.Show(String.Format("File could not be loaded!\nError:{0}", error));
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("File could not be loaded!", error);
                    }
                }
                size = new System.Drawing.Size(
                (int)FreeImage.GetWidth(dib),
                (int)FreeImage.GetHeight(dib));
            }
            catch { }
            // The bitmap is unloaded after the try, whether or not reading the size succeeded.
            FreeImage.UnloadEx(ref dib);
            return size;
        }
    }
}
