/*
 * Runs the print page. On each navigation it reloads labels and clients and selects the first of
 * each, and any change of label, client or view redraws the canvas preview. Print reads the
 * default printer from settings, then opens the print dialog with a default feed offset taken from
 * the label's format. On confirmation it hands everything to PrinterController and reports a
 * failure through HandledExceptionEvent. The status bar shows the default printer while the page
 * is active, and the client selection grid saves its layout when SaveLayoutEvent is published.
 */
using System;
using System.Linq;
using System.Windows;
using LabelPrinter.Models;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.Files;
using LabelPrinter.Services.LabelFormats;
using LabelPrinter.Services.LabelPreviews;
using LabelPrinter.Services.Labels;
using LabelPrinter.Services.Printer;
using LabelPrinter.Services.Settings;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;
using Shell.Interface.Events;
using Shell.Interface.Services;

namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// Print page: a label and a client are chosen, previewed, and printed through the print
    /// dialog on the default printer.
    /// </summary>
    public class PrintViewModel : BindableBase, INavigationAware
    {
        private readonly LabelsManager _labelsManager;
        private readonly ClientsRepository _clientsRepository;
        private readonly ClientFactory _clientFactory;
        private readonly SettingsProvider _settingsProvider;
        private readonly CanvasLabelPreview _canvasLabelPreview;
        private readonly PrinterController _printerController;
        private readonly LabelFormatProvider _labelFormatProvider;
        private readonly RibbonStatusBarModel _ribbonStatusBarModel;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IEventAggregator _eventAggregator;
        internal readonly IFilesProvider _filesProvider;
        private LabelDescription[] _availableLabels;
        private LabelDescription _selectedLabel;
        private ClientItem[] _clients;
        private ClientItem _selectedClient;
        private bool _printCalibrationMarks;
        /// <summary>
        /// Starts at one, the lowest value RowCount allows.
        /// </summary>
        private int _rowCount = 1;
        private IPrintView _view;

        public PrintViewModel(
            LabelsManager labelsManager,
            ClientsRepository clientsRepository,
            ClientFactory clientFactory,
            SettingsProvider settingsProvider,
            CanvasLabelPreview canvasLabelPreview,
            PrinterController printerController,
            LabelFormatProvider labelFormatProvider,
            RibbonStatusBarModel ribbonStatusBarModel,
            IMessageBoxService messageBoxService,
            IEventAggregator eventAggregator,
            IFilesProvider filesProvider)
        {
            _labelsManager = labelsManager;
            _clientsRepository = clientsRepository;
            _clientFactory = clientFactory;
            _settingsProvider = settingsProvider;
            _canvasLabelPreview = canvasLabelPreview;
            _printerController = printerController;
            _labelFormatProvider = labelFormatProvider;
            _ribbonStatusBarModel = ribbonStatusBarModel;
            _messageBoxService = messageBoxService;
            _eventAggregator = eventAggregator;
            _filesProvider = filesProvider;

            // PrintCommand is enabled only while a label is selected; the SelectedLabel setter
            // raises CanExecuteChanged so the button follows the selection.
            PrintRequest = new InteractionRequest<PrintDialogConfirmation>();
            PrintCommand = new DelegateCommand(Print, () => SelectedLabel != null);
            // On SaveLayoutEvent the client selection grid saves its layout; while no view is
            // attached, the call is skipped.
            eventAggregator.GetEvent<SaveLayoutEvent>().Subscribe(() => View?.SaveLayout(_filesProvider.ClientsSelectGridLayoutFileName));
        }

        /// <summary>
        /// The view arrives after the navigation, so the preview is drawn again then.
        /// </summary>
        public IPrintView View
        {
            get => _view;
            set
            {
                // The view is set without SetProperty, so assigning the same view again still
                // redraws.
                _view = value;
                Redraw();
            }
        }

        public InteractionRequest<PrintDialogConfirmation> PrintRequest { get; }

        public DelegateCommand PrintCommand { get; }

        public LabelDescription[] AvailableLabels
        {
            get => _availableLabels;
            private set => SetProperty(ref _availableLabels, value);
        }

        public LabelDescription SelectedLabel
        {
            get => _selectedLabel;
            set
            {
                // The command state and the preview are refreshed only when the selected label
                // actually changes.
                if (SetProperty(ref _selectedLabel, value))
                {
                    PrintCommand.RaiseCanExecuteChanged();
                    Redraw();
                }
            }
        }

        public ClientItem[] Clients
        {
            get => _clients;
            private set => SetProperty(ref _clients, value);
        }

        public ClientItem SelectedClient
        {
            get => _selectedClient;
            set
            {
                if (SetProperty(ref _selectedClient, value))
                {
                    Redraw();
                }
            }
        }

        public bool PrintCalibrationMarks
        {
            get => _printCalibrationMarks;
            set => SetProperty(ref _printCalibrationMarks, value);
        }

        /// <summary>
        /// How many rows of labels are printed, at least one.
        /// </summary>
        public int RowCount
        {
            get => _rowCount;
            // Values below one are raised to one, so 0 or -3 become 1; SetProperty compares the
            // clamped value.
            set => SetProperty(ref _rowCount, Math.Max(1, value));
        }

        /// <summary>
        /// A new DTO is built on each read, so the preview and the print use the client's current
        /// field values.
        /// </summary>
        private ClientDto SelectedClientDto => SelectedClient == null ? null : _clientFactory.CreateDto(SelectedClient);

        private void Redraw()
        {
            // Without a view there is no canvas, and without a label there is nothing to draw;
            // when no client is selected, the label is previewed with a null client.
            if (View != null && SelectedLabel != null)
            {
                _canvasLabelPreview.Preview(View.Canvas, SelectedLabel.Label, SelectedClientDto, null);
            }
        }

        private void Print()
        {
            // The printer is read at print time, so a change made in the settings dialog applies
            // without revisiting the page.
            var printer = _settingsProvider.LoadSettings().DefaultPrinter;
            if (printer == null)
            {
                _messageBoxService.Show("Není nastavena výchozí tiskárna. Nastavte ji v nastavení.", "Tisk", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Label and client are captured before the dialog opens, so the callback prints what
            // was selected when Print ran.
            var label = SelectedLabel.Label;
            var client = SelectedClientDto;
            // Single throws if no format, or more than one, has the label's format id.
            var format = _labelFormatProvider.AvailableLabelFormats.Single(f => f.Id == label.LabelFormatId);
            var confirmation = new PrintDialogConfirmation
            {
                Title = "Tisk",
                DefaultOffset = (decimal)(format.Height + (format.YMiddleOffset ?? 0))
            };
            // The callback runs when the dialog closes, and a cancelled dialog prints nothing.
            PrintRequest.Raise(confirmation, c =>
            {
                if (!c.Confirmed)
                {
                    return;
                }

                try
                {
                    // The dialog's decimal values are narrowed to float, and the Y correction is
                    // passed before the X correction.
                    _printerController.Print(label, client, printer, (float)c.Offset, PrintCalibrationMarks,
                        (float)c.CorrectionY, (float)c.CorrectionX, RowCount);
                }
                catch (Exception e)
                {
                    // Failures are published instead of thrown, so the callback ends normally; the
                    // shell shows them in an error message box.
                    _eventAggregator.GetEvent<HandledExceptionEvent>()
                        .Publish(new HandledExceptionEventArgs(e, "Štítek se nepodařilo vytisknout"));
                }
            });
        }

        /// <summary>
        /// Returning true makes Prism reuse this instance for every navigation to the page.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        /// <summary>
        /// Labels and clients may have changed on the other pages, so both are read again.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            AvailableLabels = _labelsManager.GetAvailableLabels().ToArray();
            Clients = _clientsRepository.GetClients().Select(_clientFactory.CreateClient).ToArray();
            // Choosing the first items can trigger a redraw and a command refresh; with empty
            // lists both selections become null and nothing is drawn.
            SelectedLabel = AvailableLabels.FirstOrDefault();
            SelectedClient = Clients.FirstOrDefault();
            // Settings are read again so the status bar shows the current default printer, or
            // "nenastavena" when none is set.
            _ribbonStatusBarModel.RightText = "Tiskárna: " + (_settingsProvider.LoadSettings().DefaultPrinter ?? "nenastavena");
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Clearing the text keeps the printer line off the other pages.
            _ribbonStatusBarModel.RightText = null;
        }
    }
}
