/*
 * Checks that GetTempFileNameWithExtension puts the name in the temp folder and ends it in the
 * given extension, with or without a leading dot.
 */
using System.IO;
using ImageToPDFLib.Util;
using Xunit;

namespace ImageToPDFLib.Tests
{
  public class PathHelperTests
  {
    [Fact]
    public void TempFileNameEndsInTheGivenExtension()
    {
      var withDot = PathHelper.GetTempFileNameWithExtension(".pdf");
      // GetTempPath ends in a separator, so one is added before comparing.
      Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(withDot) + Path.DirectorySeparatorChar);
      Assert.Equal(".pdf", Path.GetExtension(withDot));
      Assert.Equal(".pdf", Path.GetExtension(PathHelper.GetTempFileNameWithExtension("pdf")));
    }
  }
}
