/*
 * Runs string.Format with FileSizeFormatProvider: the fs format turns a byte count into kilobytes,
 * while other formats, strings and plain objects format as usual.
 */
using System.Globalization;
using ImageToPDFLib.Util;
using Xunit;

namespace ImageToPDFLib.Tests
{
  public class FileSizeFormatProviderTests
  {
    [Fact]
    public void FsFormatsBytesAsKilobytes()
    {
      // Invariant culture makes the group separator a comma; 3145728 / 1024 gives 3,072.
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
      Assert.Equal("3,072 KB", string.Format(new FileSizeFormatProvider(), "{0:fs}", 3145728L));
    }

    [Fact]
    public void OtherFormatsStringsAndUnconvertibleValuesPassThrough()
    {
      var provider = new FileSizeFormatProvider();
      Assert.Equal("ff", string.Format(provider, "{0:x}", 255));
      Assert.Equal("42", string.Format(provider, "{0}", 42));
      Assert.Equal("1234", string.Format(provider, "{0:fs}", "1234"));
      Assert.Equal("System.Object", string.Format(provider, "{0:fs}", new object()));
    }
  }
}
