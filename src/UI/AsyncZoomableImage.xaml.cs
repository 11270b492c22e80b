/*
 * Shows an ImageModel inside a zoom control, turned by the model's ImageRotation. Setting the
 * Image dependency property, or a source or target update on the grid, picks the TIFF loader for a
 * TiffImageModel and the general loader for any other model, and a null model clears the view. The
 * general loader prepares a temporary copy on a background thread and hands a frozen bitmap to the
 * UI thread. For a special file, that copy is a JPEG made once and kept in TempFile. The TIFF
 * loader decodes the chosen frame on the calling thread, and loadCount lets only the latest
 * request reach the screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageToPDFLib.Misc;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using ImageToPDFLib.Model;
using FreeImageAPI;
using WPFExtensions.Controls;

namespace ImageToPDFLib.UI
{
  /// <summary>
  /// Interaction logic for AsyncZoomableImage.xaml
  /// </summary>
  public partial class AsyncZoomableImage : System.Windows.Controls.UserControl
  {
    public AsyncZoomableImage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Mode defaults to Custom, and each change is passed on to the inner zoomControl.
    /// </summary>
    public static readonly DependencyProperty ModeProperty =
      DependencyProperty.Register("Mode", typeof(ZoomControlModes), typeof(AsyncZoomableImage), new UIPropertyMetadata(ZoomControlModes.Custom, Mode_PropertyChanged));

    public ZoomControlModes Mode
    {
      get
      {
        return (ZoomControlModes)GetValue(ModeProperty);
      }
      set
      {
        SetValue(ModeProperty, value);
      }
    }

    private static void Mode_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      AsyncZoomableImage asyncZoomableImage = d as AsyncZoomableImage;
      if (d != null)
      {
        asyncZoomableImage.zoomControl.Mode = (ZoomControlModes)e.NewValue;
      }
    }

    /// <summary>
    /// Every change of Image starts a new load, or a clear when the new value is null, through
    /// OnImagePropertyChanged.
    /// </summary>
    public static readonly DependencyProperty ImageProperty =
        DependencyProperty.Register("Image", typeof(ImageModel), typeof(AsyncZoomableImage), new UIPropertyMetadata(null, new PropertyChangedCallback(OnImagePropertyChanged)));

    public ImageModel Image
    {
      get
      {
        return (ImageModel)GetValue(ImageProperty);
      }

      set
      {
        SetValue(ImageProperty, value);
      }
    }

    private static void OnImagePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
      AsyncZoomableImage obj = source as AsyncZoomableImage;
      var imgModel = (ImageModel)e.NewValue;
      System.Console.WriteLine("AsyncZoomableImage.OnImagePropertyChanged() called. ");
      if (imgModel != null)
      {
        // Maps the model's Rotation to degrees for the RotateTransform, for example Rotate270
        // gives 270; a value outside the four cases keeps 0.
        double angle = 0;
        switch (imgModel.ImageRotation) {
          case Rotation.Rotate0:
            angle = 0;
            break;
          case Rotation.Rotate90:
            angle = 90;
            break;
          case Rotation.Rotate180:
            angle = 180;
            break;
          case Rotation.Rotate270:
            angle = 270;
            break;
        }

        // The overload is chosen by the static type, so the cast is what routes a TIFF page to the
        // frame loader.
        var tifModel = imgModel as TiffImageModel;
        if (tifModel != null)
          obj.LoadImage(tifModel, angle);
        else
          obj.LoadImage(imgModel, angle);
      }
      else
      {
        obj.UnloadImage();
      }
    }

    /// <summary>
    /// Counts the loads and clears asked for, so that a background load that ends after a later
    /// one was asked for shows nothing.
    /// </summary>
    private int loadCount;

    private void LoadImage(ImageModel image, double angle)
    {
      // Numbers this request. The UI-thread callback compares it with loadCount, so with two quick
      // loads numbered 1 and 2, the first finishes while loadCount is 2 and is dropped.
      var load = ++loadCount;
      var filename = image.ImageFileFullPath ?? "<NULL>";
      System.Console.WriteLine("AsyncZoomableImage.LoadImage2() (Jpeg) called. Filename = " + filename);
      // When the control is collapsed or there is no path, the view is cleared and no thread is
      // started.
      if ((Visibility != Visibility.Collapsed) && (image != null) && (image.ImageFileFullPath != null))
      {
        // The Image element is made here on the calling thread; the background thread only builds
        // the bitmap.
        var img = new System.Windows.Controls.Image { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };

        var loader = new ThreadStart(() =>
        { //-- Thread Body 
          var bmpImage = new BitmapImage();
          var tmpFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
          var orgFile = image.ImageFileFullPath;
          if (image.IsSpecialFile)
          {
            // The conversion runs once per model; later loads reuse the JPEG named in TempFile.
            if (image.TempFile == null)
            {
              // Keeps the random base name but gives it a .jpg extension for the JPEG save.
              tmpFile = Path.Combine(Path.GetDirectoryName(tmpFile), Path.GetFileNameWithoutExtension(tmpFile)) + ".jpg";
              Stopwatch watch = new Stopwatch();
              watch.Start();
              var fiImage = FreeImage.LoadEx(orgFile);
              watch.Stop();
              System.Console.WriteLine("AsyncZoomableImage.LoadImage() [filename=" + orgFile + "] took " + watch.ElapsedMilliseconds + "ms.");
              // A bitmap that is not 24 bits per pixel is converted first, and the original handle
              // is unloaded once the converted one replaces it.
              if (FreeImage.GetBPP(fiImage) != 24)
              {
                var converted = FreeImage.ConvertTo24Bits(fiImage);
                FreeImage.UnloadEx(ref fiImage);
                fiImage = converted;
              }
              FreeImage.SaveEx(fiImage, tmpFile, FREE_IMAGE_FORMAT.FIF_JPEG, FREE_IMAGE_SAVE_FLAGS.DEFAULT);
              if (!fiImage.IsNull)
              {
                FreeImage.Unload(fiImage);
              }
              fiImage.SetNull();
              image.TempFile = tmpFile;
            }
            else
            {
              tmpFile = image.TempFile;
            }
          }
          else
          {
            // we create a temporary file in order to avoid locked files -- e.g. jpeg caching
            if (File.Exists(orgFile))
              File.Copy(orgFile, tmpFile);
          }

          // When the copy or conversion left no file, nothing is queued and the view keeps its
          // current content.
          if (File.Exists(tmpFile))
          {
            // The stream stays open for as long as the Image element lives and is closed in its
            // Unloaded handler; a special file's JPEG is shared by every preview of it, so each
            // opens it to read and lets others read it too.
            var fs = File.Open(tmpFile, FileMode.Open, FileAccess.Read, FileShare.Read);

            bmpImage.BeginInit();
            bmpImage.StreamSource = fs;
            bmpImage.EndInit();
            // Freeze the BitmapImage so it can be share between threads.
            bmpImage.Freeze();
            // Notify the UI thread so it can access the BitmapImage.
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate
            {
              // A later load or clear was asked for meanwhile: this picture is dropped, not shown.
              if (load != loadCount)
              {
                // Stale result: closes the stream and deletes the copy, except a special file's
                // JPEG, which stays for reuse.
                fs.Close();
                if (!image.IsSpecialFile)
                  File.Delete(tmpFile);
                return;
              }
              img.Source = bmpImage;
              img.LayoutTransform = new RotateTransform
              {
                Angle = angle
              };
              // When the element leaves the tree, the stream is closed and the temporary copy is
              // deleted under the same rule.
              img.Unloaded += delegate(object sender, RoutedEventArgs e)
              {
                fs.Close();
                fs.Dispose();
                if (!image.IsSpecialFile)
                  File.Delete(tmpFile);
              };
              // Replacing the content removes the previous element, whose Unloaded handler then
              // releases its file.
              zoomControl.Content = img;
            }));
          }
        }); //-- end Thread Body

        // The loader runs on its own thread at highest priority, and this method returns without
        // waiting for it.
        new Thread(loader) { Priority = ThreadPriority.Highest }.Start();
      }
      else
      {
        zoomControl.Content = null;
      }
    }

    /// <summary>
    /// Runs on the calling thread: copies the whole TIFF to temp and shows only the model's Frame.
    /// Raising loadCount drops any background load still pending.
    /// </summary>
    private void LoadImage(TiffImageModel image, double angle)
    {
      var filename = image.ImageFileFullPath ?? "<NULL>";
      System.Console.WriteLine("AsyncZoomableImage.LoadImage2() (TIFF) called. Filename = " + filename);
      loadCount++;
      if ((Visibility != Visibility.Collapsed) && (image != null) && (image.ImageFileFullPath != null)) {

        var img = new System.Windows.Controls.Image { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
        var tmpFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        File.Copy(image.ImageFileFullPath, tmpFile);
        var fs = File.Open(tmpFile, FileMode.Open);
        // With BitmapCacheOption.None the frame may read from the stream later, so fs stays open
        // until the element unloads.
        var tiffImage = new TiffBitmapDecoder(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
        // Freeze the BitmapImage so it can be share between threads.
        var imageSource = tiffImage.Frames[image.Frame];
        imageSource.Freeze();        
        img.Source = imageSource;
        img.LayoutTransform = new RotateTransform
        {
          Angle = angle
        };
        // Unlike the general loader, this copy is always deleted, because each TIFF load makes its
        // own.
        img.Unloaded += delegate(object sender, RoutedEventArgs e)
        {
          fs.Close();
          fs.Dispose();
          File.Delete(tmpFile);
        };
        zoomControl.Content = img;
      } else {
        zoomControl.Content = null;
      }      
    }

    /// <summary>
    /// Raising loadCount also makes any pending background load discard its picture.
    /// </summary>
    public void UnloadImage() {
      loadCount++;
      zoomControl.Content = null;
    }

    private void Grid_SourceUpdated(object sender, DataTransferEventArgs e)
    {
      Updated();
    }

    /// <summary>
    /// Reads the angle from the current Image with the same mapping as OnImagePropertyChanged, then
    /// reloads or clears.
    /// </summary>
    private void Updated()
    {
      double angle = 0;
      if (Image != null)
      {
        switch (Image.ImageRotation)
        {
          case Rotation.Rotate0:
            angle = 0;
            break;
          case Rotation.Rotate90:
            angle = 90;
            break;
          case Rotation.Rotate180:
            angle = 180;
            break;
          case Rotation.Rotate270:
            angle = 270;
            break;
        }
      }

      if (Image != null)
      {
        var tifImage = Image as TiffImageModel;
        if (tifImage != null)
          LoadImage(tifImage, angle);
        else
          LoadImage(Image, angle);
      }
      else
      {
        UnloadImage();
      }
    }

    private void Grid_TargetUpdated(object sender, DataTransferEventArgs e)
    {
      Updated();
    }
  }
}
