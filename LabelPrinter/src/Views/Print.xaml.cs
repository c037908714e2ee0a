/*
 * Code-behind for the print view. On its first Loaded it restores the saved client-selection grid
 * layout, if that file exists, and then gives itself to the view model. SaveLayout writes the grid
 * layout, and Canvas exposes the print canvas.
 */
using LabelPrinter.ViewModels;
using System.IO;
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

    private void Print_Loaded(object sender, RoutedEventArgs e)
    {
      // The handler detaches itself, so the layout restore and View assignment happen only once.
      Loaded -= Print_Loaded;
      var viewModel = (PrintViewModel)DataContext;
      if (File.Exists(viewModel._filesProvider.ClientsSelectGridLayoutFileName))
      {
        gdClients.RestoreLayoutFromXml(viewModel._filesProvider.ClientsSelectGridLayoutFileName);
      }
      viewModel.View = this;
    }

    public void SaveLayout(string fileName)
    {
      gdClients.SaveLayoutToXml(fileName);
    }

    public Canvas Canvas => ctrlCanvas;
  }
}
