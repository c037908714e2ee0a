/*
 * Code-behind for the side navigation view; it only loads its XAML.
 */
namespace LabelPrinter.Views
{
  public partial class SideBarNavigation
  {
    public SideBarNavigation()
    {
      InitializeComponent();
    }
  }
}
