using DevExpress.Xpf.Grid;
using System.Linq;
using LabelPrinter.Models;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using LabelPrinter.ViewModels;

namespace LabelPrinter.Views
{
  /// <summary>
  /// Interaction logic for ClientManagement.xaml
  /// </summary>
  public partial class ClientManagement : LabelPrinter.ViewModels.IClientManagementView
  {
    public ClientManagement()
    {
      InitializeComponent();

      // Field names rather than column names key the grid's saved layout.
      gdMain.SetValue(DataControlBase.UseFieldNameForSerializationProperty, true);
      Loaded += ClientManagement_Loaded;
    }

    /// <summary>
    /// On the first Loaded the view model is wired by then: the view hands itself over and the saved
    /// grid layout is restored.
    /// </summary>
    private void ClientManagement_Loaded(object sender, RoutedEventArgs e)
    {
      Loaded -= ClientManagement_Loaded;
      var viewModel = (ClientManagementViewModel)DataContext;
      viewModel.View = this;
      if (File.Exists(viewModel._filesProvider.ClientsGridLayoutFileName))
      {
        gdMain.RestoreLayoutFromXml(viewModel._filesProvider.ClientsGridLayoutFileName);
      }
    }

    public void SaveLayout(string fileName)
    {
      gdMain.SaveLayoutToXml(fileName);
    }

    /// <summary>
    /// Gives a new row the smallest non-negative Id not yet used, e.g. existing Ids 0, 1, 3 give 2.
    /// </summary>
    private void view_InitNewRow(object sender, InitNewRowEventArgs e)
    {
      var view = (TableView)sender;
      var clients = (ObservableCollection<ClientItem>)view.Grid.ItemsSource;
      int id = 0;
      // Running to Count inclusive guarantees a free Id: Count items cannot fill Count + 1 slots.
      // With an empty list the Id is 0.
      for (int i = 0; i < clients.Count + 1; i++)
      {
        if (!clients.Any(x => x.Id == i))
        {
          id = i;
          break;
        }
      }
      view.Grid.SetCellValue(e.RowHandle, "Id", id);
    }
  }
}
