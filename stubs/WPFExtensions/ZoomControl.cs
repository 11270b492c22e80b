// Stand-in for the WPFExtensions library's zoom control, which no package registry serves: a plain
// ContentControl that shows its content unzoomed and keeps the Mode that ImageToPDFLib sets.
using System.Windows.Controls;

namespace WPFExtensions.Controls
{
  public enum ZoomControlModes
  {
    Custom
  }

  public class ZoomControl : ContentControl
  {
    public ZoomControlModes Mode { get; set; }
  }
}
