/*
 * Checks client storage and the CSV exchange: the repository round-trips what it saves and yields
 * nothing before any file exists, while the CSV import reads back its own export, matches columns
 * by header in any order with or without diacritics, leaves absent optional columns null, and
 * refuses input without the name columns.
 */
using System.IO;
using System.Linq;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.ClientsImport;
using Xunit;

namespace LabelPrinter.Tests
{
    public class ClientsTests
    {
        /// <summary>
        /// Every one of the ten fields gets a distinct value, so a column written or read in the
        /// wrong place shows up in the assertions.
        /// </summary>
        private static ClientDto Client(int id) =>
            new ClientDto(id, "Jan", "Novák", "Sklad", "Ing.", "2", "Vedoucí", "PC-7", "p1", "p2");

        [Fact]
        public void RepositoryReadsBackWhatItSavedAndNothingWithoutAFile()
        {
            using (var module = new TestModule())
            {
                var repository = module.Resolve<ClientsRepository>();
                // Read before anything was saved, so no clients file exists yet.
                Assert.Empty(repository.GetClients());

                repository.SaveClients(new[] { Client(3), Client(5) });
                var clients = repository.GetClients().ToArray();

                Assert.Equal(new[] { 3, 5 }, clients.Select(c => c.Id));
                Assert.Equal("Novák", clients[0].LastName);
                Assert.Equal("p2", clients[1].Note2);
            }
        }

        [Fact]
        public void ExportedClientsImportBackWithDiacriticHeaders()
        {
            var import = new CsvClientsImport();
            var writer = new StringWriter();
            import.Export(writer, new[] { Client(0) });

            // The export begins with the semicolon-separated header row, in this fixed column
            // order.
            Assert.StartsWith("Jméno;Příjmení;Oddělení;Titul;Poschodí;Role;Název zařízení;Poznámka 1;Poznámka 2", writer.ToString());
            var client = import.Import(new StringReader(writer.ToString())).Single();
            Assert.Equal(new[] { "Jan", "Novák", "Sklad", "Ing.", "2", "Vedoucí", "PC-7", "p1", "p2" },
                new[] { client.FirstName, client.LastName, client.Department, client.Title, client.Floor, client.Role, client.DeviceName, client.Note1, client.Note2 });
        }

        [Fact]
        public void ImportTakesHeadersWithoutDiacriticsAndMissingOptionalColumns()
        {
            // Columns come in a different order, headers lack diacritics and most optional columns
            // are absent; each row still maps by header.
            var clients = new CsvClientsImport().Import(new StringReader("Prijmeni;Jmeno;Poznamka 2\nNovák;Jan;x\nDvořák;Eva;y\n")).ToArray();

            Assert.Equal(new[] { "Jan", "Eva" }, clients.Select(c => c.FirstName));
            Assert.Equal(new[] { "Novák", "Dvořák" }, clients.Select(c => c.LastName));
            Assert.Equal("y", clients[1].Note2);
            Assert.Null(clients[0].Department);
        }

        [Fact]
        public void ImportRefusesAFileWithoutTheNames()
        {
            // The lambda's result is never enumerated, so the refusal must come from the Import
            // call itself; any exception type is accepted.
            Assert.ThrowsAny<System.Exception>(() => new CsvClientsImport().Import(new StringReader("Oddeleni;Role\nSklad;x\n")));
        }
    }
}
