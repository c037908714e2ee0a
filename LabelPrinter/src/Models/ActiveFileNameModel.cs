using System.IO;
using Prism.Events;
using Prism.Mvvm;
using Shell.Interface.Events;

namespace LabelPrinter.Models
{
    /// <summary>
    /// The label file open in the designer; every change is published with the caption the shell
    /// shows: the file name, or a new label's caption, marked with * while unsaved.
    /// </summary>
    public class ActiveFileNameModel : BindableBase
    {
        public const string NewLabelCaption = "Nový štítek";
        private readonly IEventAggregator _eventAggregator;
        private string _activeFilePath;
        private bool _changed;

        public ActiveFileNameModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public string ActiveFilePath
        {
            get => _activeFilePath;
            set
            {
                if (SetProperty(ref _activeFilePath, value))
                {
                    Publish();
                }
            }
        }

        public bool Changed
        {
            get => _changed;
            set
            {
                if (SetProperty(ref _changed, value))
                {
                    Publish();
                }
            }
        }

        private void Publish()
        {
            var caption = (ActiveFilePath == null ? NewLabelCaption : Path.GetFileName(ActiveFilePath)) + (Changed ? " *" : "");
            _eventAggregator.GetEvent<LabelFileNameChangedEvent>().Publish(new LabelFileNameChangedEventArgs(ActiveFilePath, caption));
        }
    }
}
