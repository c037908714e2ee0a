/*
 * Checks the print dialog view model against the confirmation it edits: no choice is invalid,
 * choosing index 1 enables the offset and starts it from the confirmation's default, index 0
 * disables it and sets it to zero, and a new confirmation resets the dialog.
 */
using LabelPrinter.ViewModels;
using Xunit;

namespace LabelPrinter.Tests
{
    public class PrintDialogViewModelTests
    {
        [Fact]
        public void NoChoiceIsInvalidAndTheChoicesSetTheOffset()
        {
            var viewModel = new PrintDialogViewModel();
            var confirmation = new PrintDialogConfirmation { DefaultOffset = 17 };
            // Counts every PropertyChanged the confirmation raises over the whole run.
            var validity = 0;
            confirmation.PropertyChanged += (s, e) => validity++;

            viewModel.Notification = confirmation;
            Assert.False(confirmation.IsValid);
            Assert.False(viewModel.OffsetEnabled);

            // Index 1 enables the offset and copies DefaultOffset, 17, into it.
            viewModel.SelectedIndex = 1;
            Assert.True(confirmation.IsValid);
            Assert.True(viewModel.OffsetEnabled);
            Assert.Equal(17m, confirmation.Offset);

            viewModel.Offset = 20;
            viewModel.CorrectionX = 1.5m;
            viewModel.CorrectionY = -2;
            Assert.Equal(new[] { 20m, 1.5m, -2m }, new[] { confirmation.Offset, confirmation.CorrectionX, confirmation.CorrectionY });

            // Index 0 sets the offset to 0 and disables it, yet the choice stays valid.
            viewModel.SelectedIndex = 0;
            Assert.Equal(0m, confirmation.Offset);
            Assert.False(viewModel.OffsetEnabled);
            Assert.True(confirmation.IsValid);
            // A single event in total, although the offset and both corrections changed several
            // times.
            Assert.Equal(1, validity);
        }

        [Fact]
        public void ANewDialogStartsFromItsOwnConfirmation()
        {
            var viewModel = new PrintDialogViewModel();
            viewModel.Notification = new PrintDialogConfirmation { DefaultOffset = 17 };
            viewModel.SelectedIndex = 1;
            viewModel.CorrectionX = 3;

            var next = new PrintDialogConfirmation { DefaultOffset = 25 };
            // Assigning a new confirmation resets the selection to -1 and the corrections to 0, so
            // nothing carries over from the previous dialog.
            viewModel.Notification = next;

            Assert.Equal(-1, viewModel.SelectedIndex);
            Assert.False(next.IsValid);
            Assert.Equal(0m, viewModel.CorrectionX);
            viewModel.SelectedIndex = 1;
            // The offset now starts from the new confirmation's default, 25, not 17.
            Assert.Equal(25m, next.Offset);
        }
    }
}
