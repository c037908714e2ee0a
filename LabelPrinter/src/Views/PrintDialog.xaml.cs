/*
 * Code-behind for the print dialog; it only loads its XAML.
 */
namespace LabelPrinter.Views
{
  public partial class PrintDialog
  {
    public PrintDialog()
    {
      InitializeComponent();
    }
  }
}
