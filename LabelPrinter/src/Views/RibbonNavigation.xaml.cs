/*
 * Code-behind for the toolbar view; it only loads its XAML.
 */
namespace LabelPrinter.Views
{
  public partial class RibbonNavigation
  {
    public RibbonNavigation()
    {
      InitializeComponent();
    }
  }
}
