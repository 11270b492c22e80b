using System.Drawing;

namespace ImageToPDFLib.Model
{
  /// <summary>
  /// One page of a multi-page TIFF; the base constructor gets false as its second argument.
  /// </summary>
  public class TiffImageModel : ImageModel, IImageModel
  {
    public TiffImageModel(string filename, int frame, int frameCount)
      : base(filename, false)
    {
      Frame = frame;
      FrameCount = frameCount;
    }

    public override System.Drawing.Image Image
    {
      get
      {
        // The file is reopened and the frame decoded again on every read of this property; the
        // page is copied, so the file is released before the copy is returned.
        using (Bitmap TiffImage = new Bitmap(ImageFileFullPath))
        {
          TiffImage.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, Frame);
          // Frames that are not 1 bpp are drawn into a new bitmap; 1 bpp frames are copied by the
          // Bitmap constructor.
          if (TiffImage.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
          {
            Bitmap bmp = new Bitmap(TiffImage.Width, TiffImage.Height);
            using (Graphics g = Graphics.FromImage(bmp))
              g.DrawImageUnscaled(TiffImage, 0, 0);
            return bmp;
          }
          return new Bitmap(TiffImage);
        }
      }
    }

    public int Frame
    {
      get;
      set;
    }

    public int FrameCount
    {
      get;
      set;
    }

    public override string Name
    {
      get
      {
        // Frame is zero-based, so frame 0 of 3 reads as "scan.tif [Frame 1/3]".
        return System.IO.Path.GetFileName(ImageFileFullPath) + " [Frame " + (this.Frame + 1) + "/" + this.FrameCount + "]";
      }
    }

  }
}
