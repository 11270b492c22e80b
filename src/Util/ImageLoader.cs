using System.IO;
using System.Windows.Media.Imaging;

namespace ImageToPDFLib.Util
{
  public static class ImageLoader
  {
    /// <summary>
    /// Decodes the file's first frame with WIC (WPF's BitmapDecoder) and hands it back as a
    /// System.Drawing picture.
    /// </summary>
    public static System.Drawing.Image LoadImageWithWic(string path)
    {
      using (var stream = File.OpenRead(path))
      {
        var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(decoder.Frames[0]);
        // The picture reads from this stream for as long as it lives, so it stays open.
        var png = new MemoryStream();
        encoder.Save(png);
        return new System.Drawing.Bitmap(png);
      }
    }
  }
}
