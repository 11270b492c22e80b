using System;

namespace ImageToPDFLib.Misc
{
  public static class Extensions
  {
    /// <summary>
    /// Rounds to the nearest whole number.
    /// </summary>
    public static int ToInt(this float value)
    {
      return (int)Math.Round(value);
    }
  }
}
