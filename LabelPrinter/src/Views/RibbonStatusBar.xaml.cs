using LabelPrinter.Models;

namespace LabelPrinter.Views
{
  public partial class RibbonStatusBar
  {
    /// <summary>
    /// Shows the status bar model that the pages share.
    /// </summary>
    public RibbonStatusBar(RibbonStatusBarModel ribbonStatusBarModel)
    {
      InitializeComponent();
      DataContext = ribbonStatusBarModel;
    }
  }
}
