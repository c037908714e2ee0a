/*
 * Saves and loads label designs as indented XML through DataContractSerializer, and lists the
 * labels available for selection. Save and Load catch every exception and publish it as
 * HandledExceptionEvent with a message. They report failure by returning false or null instead of
 * throwing. GetAvailableLabels yields the label set by UpdateActiveLabel first, then every
 * loadable *.sti file from the labels folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using LabelPrinter.Services.Files;
using LabelPrinter.Services.LabelFormats;
using Prism.Events;
using Shell.Interface.Events;

namespace LabelPrinter.Services.Labels
{
    public class LabelsManager
    {
        public const string OpenedLabelName = "(otevřený)";
        private readonly IEventAggregator _eventAggregator;
        private readonly IFilesProvider _filesProvider;
        private LabelDto _activeLabel;
        private readonly LabelFormatProvider _labelFormatProvider;

        public LabelsManager(IEventAggregator eventAggregator, IFilesProvider filesProvider,
            LabelFormatProvider labelFormatProvider)
        {
            _labelFormatProvider = labelFormatProvider;
            _filesProvider = filesProvider;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// XmlWriter.Create replaces an existing file of that name.
        /// </summary>
        public bool Save(LabelDto label, string fileName)
        {
            try
            {
                var serializer = CreateSerializer();
                var settings = new XmlWriterSettings { Indent = true };
                using (var writer = XmlWriter.Create(fileName, settings))
                {
                    serializer.WriteObject(writer, label);
                }

                return true;
            }
            catch (Exception e)
            {
                _eventAggregator.GetEvent<HandledExceptionEvent>()
                    .Publish(new HandledExceptionEventArgs(e, "Štítek se nepodařilo uložit"));
                return false;
            }
        }

        public LabelDto Load(string fileName)
        {
            try
            {
                LabelDto labelDto;
                var serializer = CreateSerializer();
                using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    labelDto = (LabelDto)serializer.ReadObject(fileStream);
                }

                // A label naming a format outside LabelFormatProvider is rejected. The exception
                // is thrown inside the try, so it is published and turned into null like any read
                // error.
                if (!_labelFormatProvider.AvailableLabelFormats.Any(l => l.Id == labelDto.LabelFormatId))
                {
                    throw new FileFormatException($"Štítek {fileName} obsahuje neexistující formát {labelDto.LabelFormatId}. " +
                                                  $"Dostupné formáty: {string.Join(", ", _labelFormatProvider.AvailableLabelFormats.Select(f => f.Id))}");
                }
                return labelDto;
            }
            catch (Exception e)
            {
                _eventAggregator.GetEvent<HandledExceptionEvent>()
                    .Publish(new HandledExceptionEventArgs(e, "Štítek se nepodařilo načíst"));
                return null;
            }
        }

        /// <summary>
        /// Lazy iterator: nothing runs until it is enumerated, and each enumeration reads and
        /// deserializes every file again. Files that fail to load are skipped, each publishing its
        /// own HandledExceptionEvent; errors from Directory.GetFiles itself are not caught.
        /// </summary>
        public IEnumerable<LabelDescription> GetAvailableLabels()
        {
            if (_activeLabel != null)
            {
                yield return new LabelDescription(OpenedLabelName, _activeLabel);
            }
            var files = Directory.GetFiles(_filesProvider.LabelsFolder, "*.sti");
            foreach (var file in files)
            {
                var labelDto = Load(file);
                if (labelDto != null)
                {
                    yield return new LabelDescription(Path.GetFileName(file), labelDto);
                }
            }
        }

        /// <summary>
        /// Passing null removes the opened-label entry from later listings.
        /// </summary>
        public void UpdateActiveLabel(LabelDto labelDto)
        {
            _activeLabel = labelDto;
        }

        private DataContractSerializer CreateSerializer()
        {
            // CaptionLabelItemDto and ImageItemDto are listed as known types so Items can hold
            // them. A new item subclass must be added here, or labels containing it fail to save
            // and load.
            return new DataContractSerializer(typeof(LabelDto), new[] { typeof(CaptionLabelItemDto), typeof(ImageItemDto) });
        }
    }
}
