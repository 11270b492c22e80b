// Stand-in for the FreeImage .NET wrapper (FreeImageAPI), which no package registry serves. It holds
// only the members that ImageToPDFLib calls and does the real work in the native FreeImage library
// (FreeImage.dll on Windows, Debian's libfreeimage3 through FreeImageAPI.dll.config under Mono).
using System;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
  /// <summary>
  /// The native library's format numbers; FIF_UNKNOWN asks for detection.
  /// </summary>
  public enum FREE_IMAGE_FORMAT
  {
    FIF_UNKNOWN = -1,
    FIF_JPEG = 2
  }

  public enum FREE_IMAGE_SAVE_FLAGS
  {
    DEFAULT = 0
  }

  /// <summary>
  /// A handle to a bitmap that the native library holds.
  /// </summary>
  public struct FIBITMAP
  {
    private IntPtr data;

    public bool IsNull
    {
      get { return data == IntPtr.Zero; }
    }

    public void SetNull()
    {
      data = IntPtr.Zero;
    }
  }

  public static class FreeImage
  {
    private const string FreeImageLibrary = "FreeImage";

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetFileType", CharSet = CharSet.Ansi)]
    private static extern FREE_IMAGE_FORMAT GetFileType(string filename, int size);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetFIFFromFilename", CharSet = CharSet.Ansi)]
    private static extern FREE_IMAGE_FORMAT GetFIFFromFilename(string filename);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_Load", CharSet = CharSet.Ansi)]
    private static extern FIBITMAP Load(FREE_IMAGE_FORMAT fif, string filename, int flags);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_Save", CharSet = CharSet.Ansi)]
    private static extern bool Save(FREE_IMAGE_FORMAT fif, FIBITMAP dib, string filename, FREE_IMAGE_SAVE_FLAGS flags);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_Unload")]
    public static extern void Unload(FIBITMAP dib);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetBPP")]
    public static extern uint GetBPP(FIBITMAP dib);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetWidth")]
    public static extern uint GetWidth(FIBITMAP dib);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetHeight")]
    public static extern uint GetHeight(FIBITMAP dib);

    [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_ConvertTo24Bits")]
    public static extern FIBITMAP ConvertTo24Bits(FIBITMAP dib);

    public static FIBITMAP LoadEx(string filename)
    {
      FREE_IMAGE_FORMAT format = FREE_IMAGE_FORMAT.FIF_UNKNOWN;
      return LoadEx(filename, ref format);
    }

    /// <summary>
    /// Loads with the given format; FIF_UNKNOWN is replaced by the format found from the file's
    /// content, else from its name. A file that can't be read gives a null handle.
    /// </summary>
    public static FIBITMAP LoadEx(string filename, ref FREE_IMAGE_FORMAT format)
    {
      if (format == FREE_IMAGE_FORMAT.FIF_UNKNOWN)
        format = GetFileType(filename, 0);
      if (format == FREE_IMAGE_FORMAT.FIF_UNKNOWN)
        format = GetFIFFromFilename(filename);
      if (format == FREE_IMAGE_FORMAT.FIF_UNKNOWN)
        return new FIBITMAP();
      return Load(format, filename, 0);
    }

    public static bool SaveEx(FIBITMAP dib, string filename, FREE_IMAGE_FORMAT format, FREE_IMAGE_SAVE_FLAGS flags)
    {
      return Save(format, dib, filename, flags);
    }

    /// <summary>
    /// Unloads the bitmap, if any, and clears the handle.
    /// </summary>
    public static void UnloadEx(ref FIBITMAP dib)
    {
      if (!dib.IsNull)
      {
        Unload(dib);
        dib.SetNull();
      }
    }
  }
}
