/*
 * Backs the settings dialog. It takes the printer, font size and family from the
 * SettingsConfirmation it receives and offers the installed printers and the fixed font sizes.
 * Each change is written back to that confirmation. The setters write to the notification, so it
 * must be assigned first.
 */
using LabelPrinter.Services;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;

namespace LabelPrinter.ViewModels
{
    public class SettingsViewModel : BindableBase, IInteractionRequestAware
    {
        private string _selectedPrinter;
        private SettingsConfirmation _notification;
        private double _fontSize;
        private string _fontFamily;

        public Action FinishInteraction { get; set; }

        public SettingsViewModel(FontSettingsProvider fontSettingsProvider)
        {
            // Installed printers are read once here, so a printer added during this view model's
            // life does not appear.
            AvailablePrinters = PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
            FontSizes = fontSettingsProvider.FontSizes;
        }

        public string[] AvailablePrinters { get; }

        public string SelectedPrinter
        {
            get => _selectedPrinter;
            set
            {
                if (SetProperty(ref _selectedPrinter, value))
                {
                    _notification.SelectedPrinter = value;
                }
            }
        }

        public INotification Notification
        {
            get => _notification;
            set
            {
                _notification = (SettingsConfirmation)value;
                // A stored printer is kept only if it is still installed. Otherwise the first
                // installed printer is chosen, or null when none exists.
                if (_notification.SelectedPrinter != null && AvailablePrinters.Contains(_notification.SelectedPrinter))
                {
                    SelectedPrinter = _notification.SelectedPrinter;
                }
                else
                {
                    SelectedPrinter = AvailablePrinters.FirstOrDefault();
                }
                // The setter writes through only on a change, so the fallback is written here too.
                _notification.SelectedPrinter = SelectedPrinter;

                // Equal values are not written back, which leaves the notification unchanged
                // because it already holds them.
                FontSize = _notification.FontSize;
                FontFamily = _notification.FontFamily;
            }
        }

        public double FontSize
        {
            get => _fontSize;
            set
            {
                if (SetProperty(ref _fontSize, value))
                {
                    _notification.FontSize = value;
                }
            }
        }

        public string FontFamily
        {
            get => _fontFamily;
            set
            {
                if (SetProperty(ref _fontFamily, value))
                {
                    _notification.FontFamily = value;
                }
            }
        }

        public IEnumerable<double> FontSizes { get; }
    }
}
