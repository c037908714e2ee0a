/*
 * Code-behind for the DevExpress diagram label editor. On Loaded it hands itself to the view
 * model, and each selection change passes the first selected item on to it. AddLabel and
 * AddPicture create items through DiagramShapeFactory inside a diagram transaction, so each
 * addition is one undoable step, and then select the newest item. HasChanges is read from the undo
 * stack, so ClearUndo sets it back to false.
 */
using System;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram;
using LabelPrinter.Services.Files;
using LabelPrinter.Services.SymbolicNames;
using LabelPrinter.ViewModels;
using Shell.Interface.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LabelPrinter.Services.Settings;
using System.Windows.Forms;
using System.Windows.Media;

namespace LabelPrinter.Views
{
  public partial class LabelDesigner : LabelPrinter.ViewModels.ILabelDesignerView {
    private LabelDesignerViewModel _viewModel;
    private SymbolicNamesProvider _symbolicNamesProvider;
    private DiagramShapeFactory _diagramShapeFactory;
    private SettingsProvider _settingsProvider;
    private UnitCalculator _unitCalculator;
    private IFilesProvider _filesProvider;
    /// <summary>
    /// Dependencies are stored before InitializeComponent runs, and the diagram is set to show
    /// measurements in millimeters.
    /// </summary>
    public LabelDesigner(SymbolicNamesProvider symbolicNamesProvider, DiagramShapeFactory diagramShapeFactory, SettingsProvider settingsProvider, UnitCalculator unitCalculator, IFilesProvider filesProvider) {
      _filesProvider = filesProvider;
      _unitCalculator = unitCalculator;
      _settingsProvider = settingsProvider;
      _diagramShapeFactory = diagramShapeFactory;
      _symbolicNamesProvider = symbolicNamesProvider;
      InitializeComponent();
      Loaded += LabelDesigner_Loaded;
      ctrlDiagram.SelectionChanged += CtrlDiagram_SelectionChanged;
      ctrlDiagram.MeasureUnit = DevExpress.Diagram.Core.MeasureUnits.Millimeters;
    }

    /// <summary>
    /// Only the first selected item reaches the view model; an empty selection sets SelectedItem to
    /// null.
    /// </summary>
    private void CtrlDiagram_SelectionChanged(object sender, DiagramSelectionChangedEventArgs e)
    {
      var diagramItemCollection = ctrlDiagram.SelectedItems;
      var viewModel = (LabelDesignerViewModel)DataContext;
      viewModel.SelectedItem = diagramItemCollection.FirstOrDefault();
    }

    public DiagramItemCollection DiagramItemCollection => ctrlDiagram.Items;

    /// <summary>
    /// True whenever any undo step exists, including edits that were later reverted by hand.
    /// </summary>
    public bool HasChanges => ctrlDiagram.UndoManager.CanUndo();

    public void AddLabel()
    {
      ExecuteInTransaction(
        (transaction) => {
          var text = _diagramShapeFactory.CreateCaption();
          // Default size is half the page width by a third of the page height. For example, a 100
          // x 60 page gives a 50 x 20 caption.
          text.Width = ctrlDiagram.PageSize.Width / 2;
          text.Height = ctrlDiagram.PageSize.Height / 3;
          text.Position = new Point(0,0);
          // The initial text is based on the item count before this caption is added.
          text.Content = _symbolicNamesProvider.GetInitialText(ctrlDiagram.Items.Count);
          var settings = _settingsProvider.LoadSettings();
          // The font size is stored in points in the settings and converted to pixels through
          // UnitCalculator.
          text.FontSize = _unitCalculator.PointsToPixel(settings.FontSize);
          text.FontFamily = new System.Windows.Media.FontFamily(settings.FontFamily);
          // The item is added through the transaction, so undo removes it as a single step.
          AddRemoveDiagramItemActions.AddItem(transaction, text, ctrlDiagram.RootItem());
        }
      );
      // This selects Items.Last() on the assumption that the new item was appended at the end of
      // the collection.
      ctrlDiagram.SelectItem(ctrlDiagram.Items.Last(), ModifySelectionMode.ReplaceSelection);
    }

    /// <summary>
    /// Lets the view model group several diagram changes into one undoable transaction.
    /// </summary>
    public void ExecuteInTransaction(Action<ITransaction> execute)
    {
      ctrlDiagram.ExecuteInTransaction((transaction) => {
        execute(transaction);
      });
    }

    /// <summary>
    /// This handler stays attached, so View is set again every time the control is loaded.
    /// </summary>
    private void LabelDesigner_Loaded(object sender, RoutedEventArgs e) {
      _viewModel = (LabelDesignerViewModel)DataContext;
      _viewModel.View = this;
    }

    public void ClearUndo()
    {
      ctrlDiagram.UndoManager.Clear();
    }

    public void AddPicture()
    {
      using (OpenFileDialog openFileDialog = new OpenFileDialog())
      {
        // The filter's pattern part lists the four extensions, so only bmp, jpg, jpeg and png
        // files are offered.
        openFileDialog.Filter = "Image Files (*.bmp;*.jpg;*.jpeg,*.png)|*.BMP;*.JPG;*.JPEG;*.PNG";
        openFileDialog.InitialDirectory = _filesProvider.PicturesFolder;
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
          ExecuteInTransaction((transaction) => {
            var image = _diagramShapeFactory.CreateImage();
            image.Width = ctrlDiagram.PageSize.Width / 2;
            image.Height = ctrlDiagram.PageSize.Height / 3;
            // The bitmap is loaded from the chosen file path as a Uri.
            image.Image = new BitmapImage(new Uri(openFileDialog.FileName));
            AddRemoveDiagramItemActions.AddItem(transaction, image, ctrlDiagram.RootItem());
          });
          ctrlDiagram.SelectItem(ctrlDiagram.Items.Last(), ModifySelectionMode.ReplaceSelection);
        }
      }
    }

    /// <summary>
    /// Explicit interface members expose the diagram's built-in undo and redo commands to the view
    /// model.
    /// </summary>
    ICommand ILabelDesignerView.UndoCommand => ctrlDiagram.Commands.Undo;

    ICommand ILabelDesignerView.RedoCommand => ctrlDiagram.Commands.Redo;
  }
}
