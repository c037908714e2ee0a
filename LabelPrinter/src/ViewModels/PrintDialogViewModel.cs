/*
 * Backs the print dialog. It copies the offset and corrections from the PrintDialogConfirmation it
 * receives and writes every changed value straight back, so the requester reads the choices from
 * that same object. The notification must be set before any other property, since each setter
 * writes to it.
 */
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Shell.Interface.Services;
using System;

namespace LabelPrinter.ViewModels
{
    public class PrintDialogViewModel : BindableBase, IInteractionRequestAware
    {
        private PrintDialogConfirmation _notification;
        private int _selectedIndex = -1;
        private decimal _offset;
        private decimal _correctionX;
        private decimal _correctionY;

        public Action FinishInteraction { get; set; }

        public decimal DefaultOffset { get; private set; }
        public INotification Notification
        {
            get { return _notification; }
            set
            {
                // The values are copied first and the choice is reset last. When a previous choice
                // existed, that reset replaces the copied Offset with 0.
                _notification = (PrintDialogConfirmation)value;
                Offset = _notification.Offset;
                DefaultOffset = _notification.DefaultOffset;
                CorrectionX = _notification.CorrectionX;
                CorrectionY = _notification.CorrectionY;
                SelectedIndex = -1;
            }
        }

        public decimal Offset
        {
            get { return _offset; }
            set
            {
                if (SetProperty(ref _offset, value))
                {
                    _notification.Offset = value;
                }
            }
        }

        public bool OffsetEnabled => SelectedIndex == 1;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (SetProperty(ref _selectedIndex, value))
                {
                    RaisePropertyChanged(nameof(OffsetEnabled));
                    // Choice 1 enables the offset and starts it at DefaultOffset, and any other
                    // choice sets it to 0. The dialog counts as valid once any choice is made.
                    if (value == 1) Offset = DefaultOffset;
                    else Offset = 0m;
                    _notification.IsValid = (_selectedIndex != -1);
                }
            }
        }

        public decimal CorrectionX
        {
            get => _correctionX;
            set
            {
                if (SetProperty(ref _correctionX, value))
                {
                    _notification.CorrectionX = value;
                }
            }
        }

        public decimal CorrectionY
        {
            get => _correctionY;
            set
            {
                if (SetProperty(ref _correctionY, value))
                {
                    _notification.CorrectionY = value;
                }
            }
        }
    }
}
