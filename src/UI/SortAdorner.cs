using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;

namespace ImageToPDFLib.UI
{
  /// <summary>
  /// Adorner for a sortable column header.
  /// </summary>
  public class SortAdorner : Adorner
  {
    /// <summary>
    /// Gets the direction.
    /// Instructs the adorner which way to draw the arrow segment.
    /// </summary>
    /// <value>The direction.</value>
    public ListSortDirection Direction
    {
      // Set only by the constructor, so the direction of an adorner never changes.
      get;
      private set;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SortAdorner"/> class.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="dir">The dir.</param>
    public SortAdorner(UIElement element, ListSortDirection dir)
      : base(element)
    {
      this.Direction = dir;
    }
    /// <summary>
    /// When overridden in a derived class,
    /// participates in rendering operations that are directed by the layout system.
    /// The rendering instructions for this element are not used directly when this
    /// method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
    /// </summary>
    /// <param name="drawingContext">The drawing instructions for a specific element.
    /// This context is provided to the layout system.</param>
    protected override void OnRender(DrawingContext drawingContext)
    {
      base.OnRender(drawingContext);
      // The arrow stands 15 from the header's right edge, centred in its height.
      var size = AdornedElement.RenderSize;
      drawingContext.PushTransform(new TranslateTransform(size.Width - 15, (size.Height - 5) / 2));
      drawingContext.DrawGeometry(Brushes.Black, null, Direction == ListSortDirection.Ascending ? _AscGeometry : _DescGeometry);
      drawingContext.Pop();
    }

    /// <summary>
    /// Ascending arrow: a triangle 10 wide and 5 high, base at the top and tip pointing down.
    /// </summary>
    static readonly Geometry _AscGeometry = Geometry.Parse("M 0,0 L 10,0 L 5,5 Z");
    /// <summary>
    /// Descending arrow: the same triangle flipped, base at the bottom and tip pointing up.
    /// </summary>
    static readonly Geometry _DescGeometry = Geometry.Parse("M 0,5 L 10,5 L 5,0 Z");
  }
}
