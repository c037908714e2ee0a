/*
 * Code-behind for the settings dialog; it only loads its XAML.
 */
namespace LabelPrinter.Views
{
  public partial class Settings
  {
    public Settings()
    {
      InitializeComponent();
    }
  }
}
