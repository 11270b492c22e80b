using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ImageToPDFLib;
using ImageToPDFLib.Model;

namespace ImageToPDFExample
{
  /// <summary>
  /// Lists each picture given on the command line as a PDF page would take it: one model a
  /// picture, one TiffImageModel a page of a TIFF, each turned right once.
  /// </summary>
  class Program
  {
    static void Main(string[] args)
    {
      foreach (var path in args)
      {
        var extension = Path.GetExtension(path).ToLower();
        if (extension == ".tif" || extension == ".tiff")
        {
          int frameCount;
          using (var tiff = Image.FromFile(path))
            frameCount = tiff.GetFrameCount(FrameDimension.Page);
          for (int frame = 0; frame < frameCount; frame++)
            Show(new TiffImageModel(path, frame, frameCount));
        }
        else
        {
          Show(new ImageModel(path));
        }
      }
    }

    static void Show(ImageModel model)
    {
      model.RotateRight();
      var line = model.Name + ": " + model.ResolutionString + " px, " + model.DPI + " dpi, "
        + model.FormattedFileSize + ", " + model.ImageRotateFlipType;
      Console.WriteLine(line);
      NLogger.Instance.Log(line, LogType.INFO);
    }
  }
}
