/*
 * Creates new diagram items with fixed defaults: a transparent rectangle caption with a black,
 * 1-thick dashed outline (dash and gap of four thicknesses each), and an image. Both start at the
 * origin and cannot be rotated; callers set size and content.
 */
using System.Windows.Media;
using DevExpress.Diagram.Core.Shapes;
using DevExpress.Xpf.Diagram;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace LabelPrinter.Views {
  public class DiagramShapeFactory {
    public DiagramShape CreateCaption() => new DiagramShape() {
      Position = new Point(0, 0),
      Shape = DevExpress.Diagram.Core.BasicShapes.Rectangle,
      Background = Brushes.Transparent,
      Foreground = Brushes.Black,
      Stroke = Brushes.Black,
      StrokeThickness = 1,
      StrokeDashArray = new DoubleCollection() { 4, 4 },
      CanRotate = false
    };
    public DiagramImage CreateImage() => new DiagramImage() {
      Position = new Point(0, 0),
      CanRotate = false
    };
  }
}
