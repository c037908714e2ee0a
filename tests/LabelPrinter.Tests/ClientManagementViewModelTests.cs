/*
 * Drives the client management view model as navigation would: clients are saved into the
 * repository, the view model is resolved and told it was navigated to, and the tests check the
 * loaded list, the department and device choices, the change flag that gates Save, deleting
 * everything, and whether leaving with unsaved edits asks through NavigationRequest before
 * answering the continuation.
 */
using System.Collections.Generic;
using System.Linq;
using LabelPrinter.Models;
using LabelPrinter.Services.Clients;
using LabelPrinter.ViewModels;
using Xunit;

namespace LabelPrinter.Tests
{
    public class ClientManagementViewModelTests
    {
        /// <summary>
        /// Both clients share one device but have different departments, which the choice lists
        /// below rely on; OnNavigatedTo is called directly, with no context, to load them as
        /// arriving on the page would.
        /// </summary>
        private static ClientManagementViewModel Arrive(TestModule module)
        {
            module.Resolve<ClientsRepository>().SaveClients(new[]
            {
                new ClientDto(0, "Jan", "Novák", "Sklad", null, null, null, "PC-1", null, null),
                new ClientDto(1, "Eva", "Dvořák", "Účtárna", null, null, null, "PC-1", null, null)
            });
            var viewModel = module.Resolve<ClientManagementViewModel>();
            viewModel.OnNavigatedTo(null);
            return viewModel;
        }

        [Fact]
        public void ArrivingLoadsTheSavedClientsAsUnchanged()
        {
            using (var module = new TestModule())
            {
                // Set beforehand so the last assertion shows that arriving clears the status bar's
                // right text.
                module.Resolve<RibbonStatusBarModel>().RightText = "Tiskárna";

                var viewModel = Arrive(module);

                Assert.Equal(new[] { "Jan", "Eva" }, viewModel.Items.Select(i => i.FirstName));
                Assert.False(viewModel.DataChanged);
                Assert.False(viewModel.SaveCommand.CanExecute(null));
                // The choice lists hold distinct values in first-seen order: two departments, but
                // the shared device only once.
                Assert.Equal(new[] { "Sklad", "Účtárna" }, viewModel.ExistingDepartments);
                Assert.Equal(new[] { "PC-1" }, viewModel.ExistingDevices);
                Assert.Null(module.Resolve<RibbonStatusBarModel>().RightText);
            }
        }

        [Fact]
        public void AnEditMarksAChangeAndSaveWritesIt()
        {
            using (var module = new TestModule())
            {
                var viewModel = Arrive(module);

                // Giving the second client the first one's department both enables Save and
                // collapses the department choices to a single value.
                viewModel.Items[1].Department = "Sklad";

                Assert.True(viewModel.SaveCommand.CanExecute(null));
                Assert.Equal(new[] { "Sklad" }, viewModel.ExistingDepartments);
                viewModel.SaveCommand.Execute(null);
                Assert.False(viewModel.DataChanged);
                // After saving, the change flag is cleared and both stored clients carry the
                // edited department.
                Assert.Equal(new[] { "Sklad", "Sklad" }, module.Resolve<ClientsRepository>().GetClients().Select(c => c.Department));
            }
        }

        [Fact]
        public void DeleteAllIsSavedAsAnEmptyList()
        {
            using (var module = new TestModule())
            {
                var viewModel = Arrive(module);

                // Save after deleting everything writes an empty list, and reading it back gives
                // an empty sequence.
                viewModel.DeleteAllCommand.Execute(null);
                viewModel.SaveCommand.Execute(null);

                Assert.Empty(module.Resolve<ClientsRepository>().GetClients());
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LeavingWithChangesGoesOnOnlyWhenConfirmed(bool confirmed)
        {
            using (var module = new TestModule())
            {
                var viewModel = Arrive(module);
                // Adding a client marks the page as changed, so leaving must ask first.
                viewModel.Items.Add(new ClientItem { FirstName = "Petr" });
                var asked = new List<string>();
                // Stands in for the confirmation dialog: records the title shown, answers with the
                // theory's choice and runs the callback the view model passed.
                viewModel.NavigationRequest.Raised += (s, e) =>
                {
                    asked.Add(e.Context.Title);
                    ((Prism.Interactivity.InteractionRequest.Confirmation)e.Context).Confirmed = confirmed;
                    e.Callback();
                };
                var answers = new List<bool>();

                viewModel.ConfirmNavigationRequest(null, answers.Add);

                Assert.Equal(new[] { "Potvrzení změny stránky" }, asked);
                // The continuation gets exactly the user's answer, once, and the added client
                // stays in the list either way.
                Assert.Equal(new[] { confirmed }, answers);
                Assert.Equal(3, viewModel.Items.Count);
            }
        }

        [Fact]
        public void LeavingUnchangedGoesOnAtOnce()
        {
            using (var module = new TestModule())
            {
                var viewModel = Arrive(module);
                var asked = false;
                // With nothing changed, no dialog is raised and the continuation is called with
                // true straight away.
                viewModel.NavigationRequest.Raised += (s, e) => asked = true;
                var answers = new List<bool>();

                viewModel.ConfirmNavigationRequest(null, answers.Add);

                Assert.False(asked);
                Assert.Equal(new[] { true }, answers);
            }
        }
    }
}
