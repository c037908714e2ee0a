using LabelPrinter.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LabelPrinter.Views
{
  public partial class Print : LabelPrinter.ViewModels.IPrintView
  {
    public Print()
    {
      InitializeComponent();
      Loaded += Print_Loaded;
    }

    /// <summary>
    /// DataContext is set by the view model locator before Loaded, so the view hands itself to the
    /// view model here.
    /// </summary>
    private void Print_Loaded(object sender, RoutedEventArgs e)
    {
      ((PrintViewModel)DataContext).View = this;
    }

    public Canvas Canvas => ctrlCanvas;
  }
}
