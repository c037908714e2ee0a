/*
 * Backs a label designer view built on a DevExpress diagram. It exposes the selected diagram
 * item's text source, text, font, alignment and image as bindable properties, plus commands to
 * create, load and save label files. Property getters read straight from SelectedItem. Each setter
 * that changes an item goes through View.ExecuteInTransaction with DiagramPropertyActions and then
 * raises change notifications, and RefreshProperties re-raises the whole set after a selection
 * change, undo or redo. Commands and setters call View without null checks, so it must be assigned
 * first; the can-execute checks and the idle timer do tolerate a null View. Label content passes
 * through LabelDtoFactory to LabelsManager, both for files on disk and, on navigation away, as the
 * active label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram;
using LabelPrinter.Models;
using LabelPrinter.Services;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.Files;
using LabelPrinter.Services.LabelFormats;
using LabelPrinter.Services.Labels;
using LabelPrinter.Services.SymbolicNames;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Shell.Interface.Events;
using Shell.Interface.Services;
using System.Windows.Controls;

namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// As a Prism navigation target it confirms every navigation away, handing the current design
    /// to LabelsManager first.
    /// </summary>
    public class LabelDesignerViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware
    {
        readonly LabelFormatProvider _labelFormatProvider;
        readonly LabelDtoFactory _labelDtoFactory;
        readonly IEventAggregator _eventAggregator;
        readonly RibbonStatusBarModel _ribbonStatusBarModel;
        readonly ActiveFileNameModel _activeFileNameModel;
        readonly SymbolicNamesProvider _symbolicNamesProvider;
        readonly UnitCalculator _unitCalculator;
        readonly ClientsRepository _clientsRepository;
        readonly IMessageBoxService _messageBoxService;
        readonly IFilesProvider _filesProvider;
        readonly LabelsManager _labelsManager;

        /// <summary>
        /// Assigned the first available format in the constructor, before any command can read
        /// SelectedFormat.Id.
        /// </summary>
        private LabelFormatDto _selectedFormat;
        /// <summary>
        /// Page size in the units returned by UnitCalculator.ToUnits; the fit commands use it as
        /// the target width and height.
        /// </summary>
        private Size _pageSize;
        private DiagramItem _selectedItem;
        private bool _imageGroupEnabled;
        private bool _textGroupEnabled;
        private bool _clientsExists;
        /// <summary>
        /// In this class only the idle timer writes CanUndo and CanRedo; the undo and redo commands
        /// observe them for their can-execute state.
        /// </summary>
        private bool _canUndo;
        private bool _canRedo;

        public LabelDesignerViewModel(
            LabelFormatProvider labelFormatProvider,
            UnitCalculator unitCalculator,
            SymbolicNamesProvider symbolicNamesProvider,
            IFilesProvider filesProvider,
            LabelDtoFactory labelDtoFactory,
            LabelsManager labelsManager,
            ActiveFileNameModel activeFileNameModel,
            IMessageBoxService messageBoxService, 
            IEventAggregator eventAggregator,
            ClientsRepository clientsRepository,
            RibbonStatusBarModel ribbonStatusBarModel,
            FontSettingsProvider fontSettingsProvider)
        {
            _eventAggregator = eventAggregator;
            _ribbonStatusBarModel = ribbonStatusBarModel;
            _clientsRepository = clientsRepository;
            _messageBoxService = messageBoxService;
            _activeFileNameModel = activeFileNameModel;
            _labelsManager = labelsManager;
            _labelDtoFactory = labelDtoFactory;
            _filesProvider = filesProvider;
            _symbolicNamesProvider = symbolicNamesProvider;
            _unitCalculator = unitCalculator;
            _labelFormatProvider = labelFormatProvider;

            // No Interval is assigned, so the timer ticks again whenever the dispatcher reaches
            // ApplicationIdle priority. This polls the view for changes that raise no event here.
            var dispatcherTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle);
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.Start();

            // The symbolic names are read once here, so names added later are not offered until a
            // new instance is created.
            AvailableSymbolicNames = symbolicNamesProvider.GetAvailableSymbolicNames().ToArray();
            AvailableLabelFormats = new ObservableCollection<LabelFormatDto>(labelFormatProvider.AvailableLabelFormats.ToArray());
            // First throws if the provider offers no formats. The assignment also computes
            // PageSize and publishes ActiveLabelChangedEvent.
            SelectedFormat = AvailableLabelFormats.First();
            // Adding labels and pictures is left to the view; the lambdas need View assigned by
            // the time the command runs.
            AddLabelCommand = new DelegateCommand(() => View.AddLabel());
            AddPictureCommand = new DelegateCommand(() => View.AddPicture());
            // The sizes are cast to double? so the list items have the same type as the nullable
            // FontSize property they are bound against.
            FontSizes = fontSettingsProvider.FontSizes.Select(s => (double?)s).ToArray(); 
            // Save is enabled only while View reports changes. Because the idle timer re-raises
            // CanExecuteChanged, the button follows edits without any explicit notification.
            SaveCommand = new DelegateCommand(() =>
            {
                // With no file yet, Save behaves as Save As and adopts the chosen path only when
                // the write succeeded.
                if (_activeFileNameModel.ActiveFilePath == null)
                {
                    var filePath = SaveAs();
                    if (filePath != null)
                    {
                        _activeFileNameModel.ActiveFilePath = filePath;
                        _activeFileNameModel.Changed = false;
                        // The undo history is cleared only after a successful write; a cancelled
                        // dialog or a failed save keeps it.
                        View.ClearUndo();
                    }
                }
                else
                {
                    // Overwrites the current file with the diagram items and the selected format's
                    // id.
                    var dto = _labelDtoFactory.Create(View.DiagramItemCollection, SelectedFormat.Id);
                    if (_labelsManager.Save(dto, _activeFileNameModel.ActiveFilePath))
                    {
                        _activeFileNameModel.Changed = false;
                        View.ClearUndo();
                    }
                }
                
            }, () => View?.HasChanges ?? false);
            // Enabled once the diagram has at least one item. On success the new path becomes the
            // active file, so later Save calls write there.
            SaveAsCommand = new DelegateCommand(() =>
            {
                var filePath = SaveAs();
                if (filePath != null)
                {
                    _activeFileNameModel.ActiveFilePath = filePath;
                    View.ClearUndo();
                }
            }, () => View?.DiagramItemCollection.Any() ?? false);
            LoadCommand = new DelegateCommand(() =>
            {     
                // The dialog is a Windows Forms dialog; the using block disposes it whether or not
                // a file is chosen.
                using (var dlg = new System.Windows.Forms.OpenFileDialog())
                {
                    dlg.Filter = "Štítky (*.sti)|*.sti";
                    dlg.InitialDirectory = _filesProvider.LabelsFolder;
                    dlg.DefaultExt = "sti";
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        var dto = _labelsManager.Load(dlg.FileName);
                        if (dto != null)
                        {
                            // The loaded items are applied before the format is checked, so an
                            // unknown format still shows the label content.
                            _labelDtoFactory.Apply(View.DiagramItemCollection, dto);

                            _activeFileNameModel.ActiveFilePath = dlg.FileName;
                            // SingleOrDefault throws if two available formats share the same id.
                            var format = AvailableLabelFormats.SingleOrDefault(f => f.Id == dto.LabelFormatId);
                            if (format != null)
                            {
                                SelectedFormat = format;
                            }
                            else
                            {
                                // The previous SelectedFormat and page size stay in effect, while
                                // the loaded items and the file path are kept.
                                _messageBoxService.Show("Formát štítku " + dto.LabelFormatId + " není podporován", "Neznámý formát štítku", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                            // Undo history is cleared only when a label was loaded; a cancelled
                            // dialog or a failed load keeps the current design's history.
                            View.ClearUndo();
                        }
                    }
                }
            });
            NewCommand = new DelegateCommand(() =>
            {
                // Only an explicit Yes clears the design; any other answer leaves items, history
                // and path unchanged.
                if (_messageBoxService.Show("Opravdu chcete založit nový štítek? Neuložená data budou přepsána", "Nový štítek", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    View.DiagramItemCollection.Clear();
                    View.ClearUndo();
                    // A null path makes the next Save go through the Save As dialog.
                    _activeFileNameModel.ActiveFilePath = null;
                }                
            });
            // Runs the view's own undo, then re-raises every selection-dependent property. The
            // undone change alters the item without passing through these setters. Can-execute
            // follows CanUndo, which the idle timer updates.
            UndoCommand = new DelegateCommand(() =>
            {
                View.UndoCommand.Execute(null);
                RefreshProperties();
            }).ObservesCanExecute(() => CanUndo);
            RedoCommand = new DelegateCommand(() =>
            {
                View.RedoCommand.Execute(null);
                RefreshProperties();
            }).ObservesCanExecute(() => CanRedo);
            BestFitCommand = new DelegateCommand(() =>
            {
                // Keeps the vertical position and stretches the item across the page. For example,
                // an item at (12, 30) that is 50 wide on a page 200 wide ends at (0, 30) and 200
                // wide. Both changes run in one transaction.
                View.ExecuteInTransaction((t) =>
                {                    
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, new Point(0, SelectedItem.Position.Y), PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Position));
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, PageSize.Width, PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Width));
                });
            }, () => SelectedItem != null);

            BestWholeFitCommand = new DelegateCommand(() =>
            {
                View.ExecuteInTransaction((t) =>
                {
                    // Moves the item to the top-left corner and sizes it to the whole page. On a
                    // 200 by 100 page, any selected item becomes (0, 0) with size 200 by 100.
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, new Point(0, 0), PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Position));
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, PageSize.Width, PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Width));
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, PageSize.Height, PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Height));
                });        
            }, () => SelectedItem != null);
        }               

        public DelegateCommand UndoCommand { get; }
        public DelegateCommand RedoCommand { get; }
        /// <summary>
        /// Returns the chosen path after writing the label there, or null when the dialog was
        /// cancelled or the label could not be written; callers rely on null meaning nothing was
        /// saved.
        /// </summary>
        private string SaveAs()
        {
            using (var dlg = new System.Windows.Forms.SaveFileDialog())
            {
                 dlg.Filter = "Štítky (*.sti)|*.sti";
                dlg.InitialDirectory = _filesProvider.LabelsFolder;
                dlg.DefaultExt = "sti";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var dto = _labelDtoFactory.Create(View.DiagramItemCollection, SelectedFormat.Id);
                    // The file records the format selected at save time; Load uses that id to
                    // reselect the format.
                    return _labelsManager.Save(dto, dlg.FileName) ? dlg.FileName : null;
                }
            }
            return null;
        }
        public IEnumerable<double?> FontSizes { get; }
        public SymbolicNameDesc[] AvailableSymbolicNames { get; }
        /// <summary>
        /// Maps the selected shape's text to a symbolic name id and back. Images and an empty
        /// selection read as null, and writes to them are ignored.
        /// </summary>
        public string SelectedSymbolicNameId
        {
            get
            {
                var ds = SelectedItem as DiagramShape;
                if (ds == null) return null;
                var content = ds.Content;
                // A shape whose text matches no symbolic name reads as null, the same as a shape
                // without text.
                return content == null ? null : _symbolicNamesProvider.FindDescByItemText(content)?.Id;
            }
            set
            {
                var ds = SelectedItem as DiagramShape;
                if (ds == null) return;

                var desc = _symbolicNamesProvider.FindDescById(value);
                // An unknown id leaves the shape unchanged and raises nothing.
                if (desc == null) return;
                
                // The shape stores the symbolic text built from the caption, not the id; the
                // getter recovers the id by looking that text up again.
                string newContent = _symbolicNamesProvider.GetSymbolicText(desc.Caption);

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, ds, newContent, PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Content));
                });
                RaisePropertyChanged();
            }
        }
        public LabelFormatDto SelectedFormat
        {
            get => _selectedFormat;
            set
            {
                // The SetProperty result is not checked, so the page size and event below follow
                // every assignment, including re-selecting the same format.
                SetProperty(ref _selectedFormat, value);
                PageSize = new Size(_unitCalculator.ToUnits(value.Width), _unitCalculator.ToUnits(value.Height));
                // The event carries no data, so subscribers must read the current state
                // themselves.
                _eventAggregator.GetEvent<ActiveLabelChangedEvent>().Publish(new ActiveLabelChangedEventArgs());
            }
        }
        public Size PageSize
        {
            get { return _pageSize; }
            set { SetProperty(ref _pageSize, value); }
        }
        /// <summary>
        /// Computed from ClientsExists, whose setter notifies only its own name. OnNavigatedTo
        /// raises this one by hand.
        /// </summary>
        public bool TextFromVisible => ClientsExists;              
        /// <summary>
        /// Classifies the selected shape's text. Null text or text matching no symbolic name is
        /// Own; text that matches a symbolic name is FromDatabase. Non-shapes give null, so the
        /// selector shows no choice.
        /// </summary>
        public TextFrom? TextFrom
        {
            get
            {
                if (SelectedItem == null) return null;
                var ds = SelectedItem as DiagramShape;
                if (ds == null) return null;
                if (ds.Content == null) return global::LabelPrinter.ViewModels.TextFrom.Own;
                return _symbolicNamesProvider.FindDescByItemText(ds.Content) == null ? global::LabelPrinter.ViewModels.TextFrom.Own : global::LabelPrinter.ViewModels.TextFrom.FromDatabase;
            }
            set
            {
                if (value == null) return;
                if (SelectedItem == null) return;
                var shape = SelectedItem as DiagramShape;
                if (shape == null) return;
                // Re-selecting the current source returns early, which keeps the existing text
                // from being overwritten with initial text or blanked.
                if (TextFrom == value) return;

                switch (value.Value)
                {
                    case global::LabelPrinter.ViewModels.TextFrom.FromDatabase:
                        View.ExecuteInTransaction((t) =>
                        {
                            // Switching to the database source seeds the shape with the symbolic
                            // text from GetInitialText(0), which the name selector then
                            // identifies.
                            DiagramPropertyActions.SetItemProperty(t, shape, _symbolicNamesProvider.GetInitialText(0),
                                PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Content));
                        });
                        break;
                    case global::LabelPrinter.ViewModels.TextFrom.Own:
                        View.ExecuteInTransaction((t) =>
                        {
                            DiagramPropertyActions.SetItemProperty(t, shape, string.Empty,
                                PropertyDescriptorHelper.GetProperty<DiagramShape, object>(d => d.Content));
                        });
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Visibility, the symbolic id and OwnText are all derived from the shape's text,
                // so each must be re-raised after it changes.
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(FromDatabaseTextVisible));
                RaisePropertyChanged(nameof(OwnTextVisible));
                RaisePropertyChanged(nameof(SelectedSymbolicNameId));
                RaisePropertyChanged(nameof(OwnText));
            }
        }

        /// <summary>
        /// Has no equality check, so reselecting the same item still refreshes all bound properties
        /// and command states.
        /// </summary>
        public DiagramItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (_selectedItem != null)
                {
                    // Only shapes and images are expected here. Any other item kind throws, after
                    // the field has already been updated.
                    switch (_selectedItem)
                    {
                        case DiagramShape _:
                            ImageGroupEnabled = false;
                            TextGroupEnabled = true;                            
                            break;
                        case DiagramImage _:
                            ImageGroupEnabled = true;
                            TextGroupEnabled = false;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    ImageGroupEnabled = false;
                    TextGroupEnabled = false;
                }

                // The groups are set before the refresh, and the fit commands are re-queried
                // because their can-execute depends on this value.
                RefreshProperties();
                RaisePropertyChanged();
                BestFitCommand.RaiseCanExecuteChanged();
                BestWholeFitCommand.RaiseCanExecuteChanged();
            }
        }
        public ImageSource BitmapImage
        {
            get
            {
                if (SelectedItem == null) return null;
                var di = SelectedItem as DiagramImage;
                if (di == null) return null;
                // An image that is not an ImageSource reads as null instead of throwing.
                return di.Image as ImageSource;
            }
            set
            {
                var di = SelectedItem as DiagramImage;
                if (di == null) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, di, value, PropertyDescriptorHelper.GetProperty<DiagramImage, object>(d => d.Image));
                });
                
                RaisePropertyChanged();
            }
        }

        public bool ImageGroupEnabled
        {
            get => _imageGroupEnabled;
            set => SetProperty(ref _imageGroupEnabled, value);
        }
        public bool TextGroupEnabled
        {
            get => _textGroupEnabled;
            set => SetProperty(ref _textGroupEnabled, value);
        }
        /// <summary>
        /// The selection-dependent properties have no backing fields, so bindings only see new
        /// values when these notifications are raised.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(nameof(TextFrom));
            RaisePropertyChanged(nameof(FromDatabaseTextVisible));
            RaisePropertyChanged(nameof(OwnTextVisible));
            RaisePropertyChanged(nameof(SelectedSymbolicNameId));
            RaisePropertyChanged(nameof(OwnText));
            RaisePropertyChanged(nameof(FontFamily));
            RaisePropertyChanged(nameof(FontSize));
            RaisePropertyChanged(nameof(FontBold));            
            RaisePropertyChanged(nameof(FontItalic));
            RaisePropertyChanged(nameof(TextAlignment));
            RaisePropertyChanged(nameof(TextVAlignment));
            RaisePropertyChanged(nameof(BitmapImage));
        }

        /// <summary>
        /// Returns the raw shape text, so for a database-sourced shape it shows the symbolic text
        /// itself.
        /// </summary>
        public string OwnText
        {
            get
            {
                var ds = SelectedItem as DiagramShape;
                return ds?.Content;
            }
            set
            {
                var ds = SelectedItem as DiagramShape;
                if (ds == null) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, ds, value, PropertyDescriptorHelper.GetProperty<DiagramShape, string>(d => d.Content));
                });
                
                RaisePropertyChanged();
            }
        }        
        public bool? FontBold
        {
            get
            {
                if (SelectedItem == null) return null;
                // Only FontWeights.Heavy counts as bold, and setting true writes Heavy, so the
                // value the checkbox writes is the one it reads back. Null means nothing is
                // selected.
                return SelectedItem.FontWeight == FontWeights.Heavy;
            }
            set
            {
                if (SelectedItem == null) return;
                if (!value.HasValue) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, value.Value ? FontWeights.Heavy : FontWeights.Normal, PropertyDescriptorHelper.GetProperty<DiagramItem, FontWeight>(d => d.FontWeight));
                
                });
                
                RaisePropertyChanged();
            }
        }
        public TextAlignment? TextAlignment
        {
            get
            {
                if (SelectedItem == null) return null;
                return SelectedItem.TextAlignment;
            }
            set
            {
                // A null selection or a null value does nothing, because the bound control sends
                // null when it is cleared.
                if (SelectedItem == null) return;
                if (!value.HasValue) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, value, PropertyDescriptorHelper.GetProperty<DiagramItem, System.Windows.TextAlignment>(d => d.TextAlignment));
                });
                
                RaisePropertyChanged();
            }
        }
        public VerticalAlignment? TextVAlignment
        {
            get
            {
                if (SelectedItem == null) return null;

                return SelectedItem.VerticalContentAlignment;
            }
            set
            {
                if (SelectedItem == null) return;
                if (!value.HasValue) return;
                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, value, PropertyDescriptorHelper.GetProperty<DiagramItem, VerticalAlignment>(d => d.VerticalContentAlignment));
                });

                RaisePropertyChanged();
            }
        }
      
        public bool? FontItalic
        {
            get
            {
                if (SelectedItem == null) return null;
                return SelectedItem.FontStyle == FontStyles.Italic;
            }
            set
            {
                if (SelectedItem == null) return;
                if (!value.HasValue) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, value.Value ? FontStyles.Italic : FontStyles.Normal, PropertyDescriptorHelper.GetProperty<DiagramItem, FontStyle>(d => d.FontStyle));
                });
                RaisePropertyChanged();
            }
        }

        public bool OwnTextVisible => TextFrom == global::LabelPrinter.ViewModels.TextFrom.Own || !ClientsExists;
        public bool FromDatabaseTextVisible => TextFrom == global::LabelPrinter.ViewModels.TextFrom.FromDatabase && ClientsExists;
        public ILabelDesignerView View { get; set; }
        public ObservableCollection<LabelFormatDto> AvailableLabelFormats { get; }
        public DelegateCommand AddLabelCommand { get; }
        public DelegateCommand BestFitCommand { get; }
        public DelegateCommand BestWholeFitCommand { get; }
        public DelegateCommand AddPictureCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand SaveAsCommand { get; }
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand NewCommand { get; }
        /// <summary>
        /// The item stores its size in pixels while the editor shows points; UnitCalculator
        /// converts in each direction. Null leaves the size unchanged.
        /// </summary>
        public double? FontSize
        {
            get
            {
                if (SelectedItem == null) return null;
                var pixels = SelectedItem.FontSize;
                return _unitCalculator.PixelsToPoints(pixels);
            }
            set
            {
                if (SelectedItem == null) return;
                if (!value.HasValue) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, _unitCalculator.PointsToPixel(value.Value), PropertyDescriptorHelper.GetProperty<DiagramItem, double>(d => d.FontSize));
                });
                
                RaisePropertyChanged();
            }
        }
        public string FontFamily
        {
            get
            {
                if (SelectedItem == null) return null;
                // The family is exposed as its string form; the setter builds a new FontFamily
                // from the entered name.
                return SelectedItem.FontFamily.ToString();
            }
            set
            {
                if (SelectedItem == null) return;
                if (value == null) return;

                View.ExecuteInTransaction((t) =>
                {
                    DiagramPropertyActions.SetItemProperty(t, SelectedItem, new FontFamily(value), PropertyDescriptorHelper.GetProperty<DiagramItem, FontFamily>(d => d.FontFamily));
                
                });
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed from the client repository on each navigation to this view. It decides
        /// whether the database text option is offered at all.
        /// </summary>
        public bool ClientsExists
        {
            get => _clientsExists;
            set => SetProperty(ref _clientsExists, value);
        }
        public bool CanUndo
        {
            get => _canUndo;
            set => SetProperty(ref _canUndo, value);
        }
        public bool CanRedo
        {
            get => _canRedo;
            set => SetProperty(ref _canRedo, value);
        }

        /// <summary>
        /// Runs on every idle tick, so these checks must stay cheap. A null View yields false
        /// everywhere.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            SaveAsCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();

            // The active file's changed flag mirrors View.HasChanges, so it turns false again when
            // the view reports no changes.
            _activeFileNameModel.Changed = View?.HasChanges ?? false;

            // Assigning through SetProperty raises notifications only on a real change, which in
            // turn updates the undo and redo commands.
            CanUndo = View?.UndoCommand.CanExecute(null) ?? false;
            CanRedo = View?.RedoCommand.CanExecute(null) ?? false;
        }

        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // Publishes the current design as the active label, or null when the diagram is empty,
            // so other views see what is being edited.
            if (View.DiagramItemCollection.Any())
            {
                var dto = _labelDtoFactory.Create(View.DiagramItemCollection, this.SelectedFormat.Id);
                _labelsManager.UpdateActiveLabel(dto);
            }
            else
            {
                _labelsManager.UpdateActiveLabel(null);
            }
            
            // Navigation is never refused and nothing is saved to disk here.
            continuationCallback(true);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {            
            // Clients may change while other views are active, so availability is re-read each
            // time this view is shown and the dependent visibility flags are re-raised.
            ClientsExists = _clientsRepository.GetClients().Any();
            RaisePropertyChanged(nameof(TextFromVisible));
            RaisePropertyChanged(nameof(FromDatabaseTextVisible));
            RaisePropertyChanged(nameof(OwnTextVisible));
            // The right part of the status bar is cleared for this view.
            _ribbonStatusBarModel.RightText = null;
        }

        /// <summary>
        /// Returning true lets Prism reuse this instance, so the design survives navigating away
        /// and back.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {            
        }
    }
}
