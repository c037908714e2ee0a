/*
 * Holds the editable client list behind the client management screen. It loads the list from the
 * repository on first navigation and saves it back by converting each item to a DTO through the
 * factory. Collection changes and item property changes set DataChanged, which enables the save
 * command and makes navigating away ask for confirmation. CSV import and export go through file
 * dialogs using code page 1250, and failures are published as handled exception events instead of
 * being thrown. Changes also rebuild the lists of distinct department and device names.
 */
using LabelPrinter.Models;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.ClientsImport;
using LabelPrinter.Services.Files;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Regions;
using Shell.Interface.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace LabelPrinter.ViewModels
{
	public class ClientManagementViewModel
		: BindableBase, IConfirmNavigationRequest, INavigationAware
	{
		private readonly ClientsRepository _clientsRepository;
		private readonly CsvClientsImport _csvClientsImport;
		private readonly ClientFactory _clientFactory;
		internal readonly IFilesProvider _filesProvider;
		internal readonly ILoggerFacade _loggerFacade;
		private readonly RibbonStatusBarModel _ribbonStatusBarModel;
		private readonly IEventAggregator _eventAggregator;
		/// <summary>
		/// These hold the distinct department and device names found across Items, rebuilt after
		/// each relevant change and exposed through the properties below.
		/// </summary>
		private string[] _existingDepartments;
		private string[] _existingDevices;
		private bool _dataChanged;

		public ClientManagementViewModel(
			ClientsRepository clientsRepository,
			ClientFactory clientFactory,
			RibbonStatusBarModel ribbonStatusBarModel,
			CsvClientsImport csvClientsImport,
			IFilesProvider filesProvider,
			ILoggerFacade loggerFacade,
			IEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
			_loggerFacade = loggerFacade;
			_filesProvider = filesProvider;
			_csvClientsImport = csvClientsImport;
			_ribbonStatusBarModel = ribbonStatusBarModel;
			_clientFactory = clientFactory;
			_clientsRepository = clientsRepository;

			// Save is enabled only while DataChanged is true, because ObservesCanExecute
			// re-queries CanExecute whenever DataChanged raises PropertyChanged.
			SaveCommand = new DelegateCommand(SaveClients).ObservesCanExecute(()
				=> DataChanged);

			ImportCommand = new DelegateCommand(ExecuteImport);
			ExportCommand = new DelegateCommand(ExecuteExport);
			// Clearing counts as an edit, since the CollectionChanged handler sets DataChanged, so
			// the emptied list is persisted only after a save.
			DeleteAllCommand = new DelegateCommand(() => Items.Clear());
			Items = new ObservableCollection<ClientItem>();
			// The handler is subscribed before any item is added, so every later addition gets its
			// PropertyChanged hooked.
			Items.CollectionChanged += Items_CollectionChanged;
			NavigationRequest = new InteractionRequest<Confirmation>();
			// View is assigned from outside after construction, which is why it is null-checked;
			// the grid layout is saved only while a view is attached.
			eventAggregator.GetEvent<SaveLayoutEvent>().Subscribe(() => View?.SaveLayout(_filesProvider.ClientsGridLayoutFileName));
		}

		public IClientManagementView View { get; set; }

		public ObservableCollection<ClientItem> Items { get; }

		public DelegateCommand SaveCommand { get; }

		public DelegateCommand ImportCommand { get; }

		public DelegateCommand ExportCommand { get; }

		public DelegateCommand DeleteAllCommand { get; }

		public string[] ExistingDepartments
		{
			get => _existingDepartments;
			set => SetProperty(ref _existingDepartments, value);
		}

		public string[] ExistingDevices
		{
			get => _existingDevices;
			set => SetProperty(ref _existingDevices, value);
		}

		public bool DataChanged
		{
			get => _dataChanged;
			set => SetProperty(ref _dataChanged, value);
		}

		public InteractionRequest<Confirmation> NavigationRequest { get; private set; }

		public bool IsNavigationTarget(NavigationContext navigationContext)
		{
			return true;
		}

		public void OnNavigatedFrom(NavigationContext navigationContext)
		{
		}

		public void OnNavigatedTo(NavigationContext navigationContext)
		{
			// Loading happens only into an empty list, so returning to this screen keeps unsaved
			// edits instead of reloading over them.
			if (Items.Any())
				return;

			Items.AddRange(_clientsRepository.GetClients().Select(c => _clientFactory.CreateClient(c)).ToList());
			// Adding the loaded items fires CollectionChanged, which sets DataChanged; resetting
			// it here keeps a fresh load from counting as unsaved.
			DataChanged = false;
			_ribbonStatusBarModel.RightText = null;
		}

		private void SaveClients()
		{
			_clientsRepository.SaveClients(Items.Select(i => _clientFactory.CreateDto(i)));
			DataChanged = false;
		}

		private void ExecuteImport()
		{
			using (var dlg = new OpenFileDialog
			{
				Filter = "CSV soubor (*.csv)|*.csv",
				DefaultExt = "csv"
			})
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Imported items get ids that continue after the current maximum. With ids up
					// to 5, two imported rows get 6 and 7; with an empty list, numbering starts at
					// 0.
					var lastId = Items.Any() ? Items.Max(i => i.Id) : -1;

					try
					{
						// FileShare.ReadWrite lets the file be read even while another program has
						// it open for writing.
						using (var stream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							stream.Seek(0, SeekOrigin.Begin);

							using (var reader = new StreamReader(stream, Encoding.GetEncoding(1250)))
							{
								// ToArray reads the whole file while the reader is still open,
								// before any item is added.
								var items = _csvClientsImport.Import(reader).ToArray();
								Items.AddRange(items.Select(c =>
								{
									var result = _clientFactory.CreateClient(c);
									result.Id = ++lastId;
									return result;
								}));
							}
						}
					}
					catch (Exception e)
					{
						// Failures are reported through the event aggregator, so the command
						// returns normally.
						_eventAggregator.GetEvent<HandledExceptionEvent>()
							.Publish(new HandledExceptionEventArgs(e, "Klienty se nepodařilo importovat"));
					}
				}
			}
		}

		private void ExecuteExport()
		{
			using (var dlg = new SaveFileDialog
			{
				Filter = "CSV soubor (*.csv)|*.csv",
				DefaultExt = "csv"
			})
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// FileMode.Create overwrites any existing file at the chosen path.
						using (var stream = new FileStream(dlg.FileName, FileMode.Create))
						{
							using (var writer = new StreamWriter(stream, Encoding.GetEncoding(1250)))
							{
								_csvClientsImport.Export(writer, Items.Select(i => _clientFactory.CreateDto(i)));
							}
						}
					}
					catch (Exception e)
					{
						_eventAggregator.GetEvent<HandledExceptionEvent>()
							.Publish(new HandledExceptionEventArgs(e, "Klienty se nepodařilo exportovat"));
					}
				}
			}
		}

		private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			DataChanged = true;

			// Added items are hooked so that their edits mark the data as changed, and items
			// reported as removed are unhooked.
			if (e.NewItems != null)
				foreach (ClientItem item in e.NewItems)
					item.PropertyChanged += Item_PropertyChanged;

			if (e.OldItems != null)
				foreach (ClientItem item in e.OldItems)
					item.PropertyChanged -= Item_PropertyChanged;

			UpdateExistingDepartments();
			UpdateExistingDevices();
		}

		private void UpdateExistingDepartments()
		{
			// Distinct keeps first-seen order and includes null if any item has no department.
			ExistingDepartments = Items.Select(i => i.Department)
				.Distinct()
				.ToArray();
		}

		private void UpdateExistingDevices()
		{
			ExistingDevices = Items.Select(i => i.DeviceName)
				.Distinct()
				.ToArray();
		}

		private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change on a hooked item marks the data as changed, but only department
			// and device changes need the name lists rebuilt.
			DataChanged = true;

			if (e.PropertyName == nameof(ClientItem.Department))
				UpdateExistingDepartments();

			if (e.PropertyName == nameof(ClientItem.DeviceName))
				UpdateExistingDevices();
		}

		public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
		{
			// With unsaved changes, the user is asked through NavigationRequest and the answer
			// decides whether navigation proceeds; otherwise navigation continues at once.
			if (DataChanged)
				NavigationRequest.Raise(new Confirmation
				{
					Content = "Data nejsou uložena. Opravdu chcete opustit správu klientů?",
					Title = "Potvrzení změny stránky"
				}, confirmation => continuationCallback(confirmation.Confirmed));
			else
				continuationCallback(true);
		}
	}
}
