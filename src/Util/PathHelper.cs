/*
 * Builds a path in the temp folder named "Image" plus a system temp file's base name, with the
 * given extension.
 */
using System.IO;

namespace ImageToPDFLib.Util
{
  public class PathHelper
  {
    public static string GetTempFileNameWithExtension(string extension)
    {
      // Get TempFile, but without ending .tmp
      string path = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), "Image" + Path.GetFileNameWithoutExtension(Path.GetTempFileName())), extension);
      return path;
    }
  }
}
