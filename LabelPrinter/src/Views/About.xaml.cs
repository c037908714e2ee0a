/*
 * Code-behind for the about dialog; it only loads its XAML.
 */
namespace LabelPrinter.Views
{
  public partial class About
  {
    public About()
    {
      InitializeComponent();
    }
  }
}
