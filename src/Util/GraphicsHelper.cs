using System.Drawing;

namespace ImageToPDFLib.Util
{
  public enum JpegImageOrientation { PORTRAIT, LANDSCAPE }

  public static class GraphicsHelper
  {
    /// <summary>
    /// Returns a new picture of the given pixel size; the source stays as it is.
    /// </summary>
    public static Image ResizeGraphic(Image image, Size size)
    {
      return new Bitmap(image, size);
    }

    /// <summary>
    /// Returns a new picture turned clockwise by 0, 90, 180 or 270 degrees; the source stays as it is.
    /// </summary>
    public static Image RotateImageByDegrees(Image image, int degrees)
    {
      var rotated = new Bitmap(image);
      switch (degrees)
      {
        case 90:
          rotated.RotateFlip(RotateFlipType.Rotate90FlipNone);
          break;
        case 180:
          rotated.RotateFlip(RotateFlipType.Rotate180FlipNone);
          break;
        case 270:
          rotated.RotateFlip(RotateFlipType.Rotate270FlipNone);
          break;
      }
      return rotated;
    }

    /// <summary>
    /// LANDSCAPE when the file's picture is wider than high, else PORTRAIT.
    /// </summary>
    public static JpegImageOrientation GetJpegImageOrientation(string filename)
    {
      using (var image = Image.FromFile(filename))
      {
        return image.Width > image.Height ? JpegImageOrientation.LANDSCAPE : JpegImageOrientation.PORTRAIT;
      }
    }
  }
}
