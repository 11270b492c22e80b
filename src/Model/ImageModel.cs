using ImageToPDFLib.Misc;
using ImageToPDFLib.Util;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageToPDFLib.Model
{
  public class ImageModel : IImageModel
  {

    /// <summary>
    /// Creates an Image Item, that represents a file in the Browsing Explorer
    /// </summary>
    /// <param name="filename">The full path to the file</param>
    public ImageModel(string filename, bool testAsDir = true)
    {
      ImageFileFullPath = filename;
      bool isDir = false;
      IsSpecialFile = false;
      if (File.Exists(filename))
      {
        isDir = false;
      }
      else
      {
        // Paths that are not existing files are checked for the directory attribute.
        var fileInfo = new FileInfo(filename);
        isDir = (fileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
      }
      try
      {
        using (var image = System.Drawing.Image.FromFile(filename))
        {
          
          var changed = false;
          var dim = new System.Drawing.Size(2524, 3505); // A4 @300dpi

          DPI = image.HorizontalResolution.ToInt();
          // A resolution of 1 is treated as unset and replaced with 300.
          if (DPI == 1)
          {
            changed = true;
            DPI = 300;
          }
          bool changedA4 = false;
          // Within one pixel of A4, the exact image size is used and then scaled by DPI/72, for
          // example 2523 at 300 dpi gives 10512.
          if (Math.Abs(image.Width - dim.Width) == 1)
          {
            dim.Width = image.Width;
            changedA4 = true;
          }
          if (Math.Abs(image.Height - dim.Height) == 1)
          {
            dim.Height = image.Height;
            changedA4 = true;
          }
          if (changedA4)
          {
            dim.Width = (int)(dim.Width * DPI / 72.0);
            dim.Height = (int)(dim.Height * DPI / 72.0);
            changed = true;
          }

          // For every file, changed is set, so the resize below always runs.
          if (!isDir)
          {
            changed = true;
            // Below 10 dpi the extension picks a default; an extension not listed keeps the DPI
            // found earlier.
            if ((image.HorizontalResolution < 10) || (image.VerticalResolution < 10))
            {
              switch (Path.GetExtension(filename).ToLower())
              {
                case ".bmp":
                  DPI = 72;
                  break;
                case ".jpg":
                case ".jpeg":
                  DPI = 96;
                  break;
                case ".gif":
                  DPI = 96;
                  break;
                case ".emf":
                case ".png":
                  DPI = 600;
                  break;
                case ".pcx":
                case ".pcl":
                  DPI = 300;
                  break;
              }
            }
            else
            {
              // The cast truncates a fractional resolution.
              DPI = (int) image.HorizontalResolution;
            }
          }
          int degrees = 0;
          // 0x112 is the EXIF Orientation tag: 6 rotates by 90, 8 by 270, and any other value
          // leaves the image unrotated.
          if (image.PropertyIdList.Contains(0x112))
          {
            var orientation = (int)image.GetPropertyItem(0x112).Value[0];
            if (orientation == 6)
            {
              degrees = 90;
            }
            else if (orientation == 8)
            {
              degrees = 270;
            }
            else if (GraphicsHelper.GetJpegImageOrientation(filename) == JpegImageOrientation.LANDSCAPE)
            {
            }
          }

          // When the target area is larger than the image, the image's own size is used instead;
          // else the image is scaled to fit the target, turned for a landscape image, and keeps
          // its proportions.
          if (dim.Width*dim.Height > image.Width*image.Height)
          {
            changed = true;
            dim.Width = image.Width;
            dim.Height = image.Height;
          }
          else
          {
            if (image.Width > image.Height)
              dim = new System.Drawing.Size(dim.Height, dim.Width);
            var scale = Math.Min((double)dim.Width / image.Width, (double)dim.Height / image.Height);
            dim = new System.Drawing.Size((int)(image.Width * scale), (int)(image.Height * scale));
          }
          // Low-resolution images are rescaled to 300 dpi, for example 1000x1500 at 150 dpi
          // becomes 2000x3000.
          if ((image.Width < 3508) || (image.Height < 3508))
          {
            if (((image.VerticalResolution < 300) || (image.HorizontalResolution < 300)) && (image.VerticalResolution >= 1) && (image.HorizontalResolution >= 1) && (image.VerticalResolution != 1))
            {
              // Image DPI is lower than 300 DPI but is smaller than 3508x2480 pixel
              changed = true;
              dim.Width = image.Width * 300 / (int)image.HorizontalResolution;
              dim.Height = image.Height * 300 / (int)image.VerticalResolution;
            }
            else if ((image.VerticalResolution == 1) || (image.HorizontalResolution == 1))
            {
              changed = true;
            }
          }
          // dim is the size of the unturned picture, so the resize to dim comes before the rotation.
          if (changed)
            ImageSourceFullSize = GraphicsHelper.RotateImageByDegrees(GraphicsHelper.ResizeGraphic(image, dim), degrees);
          else
            ImageSourceFullSize = GraphicsHelper.RotateImageByDegrees(image, degrees);
        }
      }
      catch (Exception ex)
      {
        // Only EMF files get a fallback; other errors are rethrown.
        if (Path.GetExtension(filename).ToLower() == ".emf")
        {
          if (ex is FileNotFoundException || ex is NotSupportedException)
          {
            try
            {
              // The WIC loader is tried next and sets DPI to 96; if it also fails, the file's
              // associated icon becomes the Thumbnail.
              using (System.Drawing.Image image = ImageLoader.LoadImageWithWic(filename))
              {
                DPI = 96;
                ImageSourceFullSize = new Bitmap(image);
              }
            }
            catch (Exception ex2)
            {
              System.Console.WriteLine(ex.ToString());
              System.Console.WriteLine(ex2.ToString());
              Thumbnail = Icon.ExtractAssociatedIcon(Path.GetFullPath(filename)).ToBitmap();
            }
          }
          else
          {
            throw;
          }
        }
        else
        {
          throw;
        }
      }
    }

    public int DPI { get; set; } 

    /// <summary>
    /// Gets the Image that can be converted into a thumbnail, i.e. without file open restrictions, defects ...
    /// Can differ from Image in two cases: 
    ///  - if file is restricted in access somehow
    ///  - if thumbnail takes much time to convert it
    /// </summary>
    public Image ImageSourceFullSize
    {
      get;
      set;
    }
    
    /// <summary>
    /// Get or sets the Orientation of the Thumbnail
    /// </summary>
    public Rotation ImageRotation { get; set; }

    /// <summary>
    /// Gets the filename of the image
    /// </summary>
    public string ImageFileFullPath { get; set; }

    public Image Thumbnail { get; set; }

    /// <summary>
    /// A temporary file with the pre-converted file for faster caching
    /// </summary>
    public string TempFile { get; set; }

    /// <summary>
    /// Virtual so TiffImageModel can return a single frame.
    /// </summary>
    public virtual Image Image { get {
        return ImageSourceFullSize;
    } }

    public virtual string Name { get {
      return Path.GetFileName(ImageFileFullPath);  
    } }

    /// <summary>
    /// Gets the size of the ItemType in byte.
    /// </summary>
    public long Size
    {
      // Reads the length from disk on every access; it throws if the file is gone.
      get { return new System.IO.FileInfo(ImageFileFullPath).Length; }
    }

    /// <summary>
    /// binary flag if it is the same on hard disk as in memory
    /// </summary>
    /// <returns>true, if TempDoc is not set</returns>
    public bool IsSaved { get { return string.IsNullOrEmpty(TempFile); } }

    /// <summary>
    /// A Image model that is unable to be saved as a tiff-file, 
    /// hence the orginal one should be kept during program execution, to be stored in a pdf or tiff (multi-page)
    /// for example x-raw images
    /// </summary>
    public bool IsSpecialFile { get; set; }

    public DateTime ChangedDate { get { return File.GetLastWriteTime(ImageFileFullPath); } }

    public long FileLength { get { return Size; } }

    public string Filename { get { return Path.GetFileName(ImageFileFullPath); } }

    public string FileSize { get { return Size.ToString(); } }

    public string FormattedFileSize { get { return string.Format(new FileSizeFormatProvider(), "{0:fs}", Size); } }

    public System.Drawing.Size ImageSize { get { return Image.Size; } }

    public long PixelCount
    {
      get
      {
        var size = ImageSize;
        return (long)size.Width * size.Height;
      }
    }

    public string ResolutionString
    {
      get
      {
        var size = ImageSize;
        return size.Width + " x " + size.Height;
      }
    }

    public bool IsSelected { get; set; }

    /// <summary>
    /// Follows ImageRotation, whose quarter turns go clockwise.
    /// </summary>
    public RotateFlipType ImageRotateFlipType
    {
      get
      {
        switch (ImageRotation)
        {
          case Rotation.Rotate90:
            return RotateFlipType.Rotate90FlipNone;
          case Rotation.Rotate180:
            return RotateFlipType.Rotate180FlipNone;
          case Rotation.Rotate270:
            return RotateFlipType.Rotate270FlipNone;
          default:
            return RotateFlipType.RotateNoneFlipNone;
        }
      }
    }

    public void RotateLeft()
    {
      ImageRotation = (Rotation)(((int)ImageRotation + 3) % 4);
    }

    public void RotateRight()
    {
      ImageRotation = (Rotation)(((int)ImageRotation + 1) % 4);
    }

  }
}
