/*
 * Lists the ten client fields that label text can refer to and finds them by caption or id. Label
 * text names a field by its caption in braces, as GetSymbolicText builds it. Each entry's own
 * pattern names ClientDto properties instead. GetInitialText offers a field only when clients
 * exist.
 */
using LabelPrinter.Services.Clients;
using System.Collections.Generic;
using System.Linq;

namespace LabelPrinter.Services.SymbolicNames
{
    public class SymbolicNamesProvider
    {
        private readonly ClientsRepository _clientsRepository;

        public SymbolicNamesProvider(ClientsRepository clientsRepository)
        {
            _clientsRepository = clientsRepository;
        }

        /// <summary>
        /// An iterator, so every enumeration builds new instances and entries from two calls are
        /// never the same objects. All ids and all captions are distinct, so the SingleOrDefault
        /// lookups below never find two matches.
        /// </summary>
        public IEnumerable<SymbolicNameDesc> GetAvailableSymbolicNames()
        {
            yield return new ClientSymbolicNameDesc("FirstName", "Jméno", "Jméno klienta", "{FirstName}");
            yield return new ClientSymbolicNameDesc("LastName", "Příjmení", "Příjmení klienta", "{LastName}");
            yield return new ClientSymbolicNameDesc("FirstNameLastName", "Jméno a příjmení", "Jméno a příjmení klienta", "{FirstName} {LastName}");
            yield return new ClientSymbolicNameDesc("Department", "Oddělení", "Oddělení klienta", "{Department}");
            yield return new ClientSymbolicNameDesc("Role", "Zařazení", "Zařazení klienta", "{Role}");
            yield return new ClientSymbolicNameDesc("Title", "Titul", "Titul klienta", "{Title}");
            yield return new ClientSymbolicNameDesc("Floor", "Poschodí", "Poschodí klienta", "{Floor}");
            yield return new ClientSymbolicNameDesc("DeviceName", "Název zařízení", "Název zařízení klienta", "{DeviceName}");
            yield return new ClientSymbolicNameDesc("Note1", "Poznámka 1", "Poznámka 1", "{Note1}");
            yield return new ClientSymbolicNameDesc("Note2", "Poznámka 2", "Poznámka 2", "{Note2}");
        }

        public SymbolicNameDesc FindDescByItemText(string itemText)
        {
            if (itemText.StartsWith("{") && itemText.EndsWith("}"))
            {
                // Strips one brace from each end, so "{Titul}" becomes "Titul". The match is
                // against Caption, not Id, and "{}" finds nothing.
                var st = itemText.Remove(0, 1).Remove((itemText.Length - 2), 1);
                return GetAvailableSymbolicNames().SingleOrDefault(s => s.Caption == st);
            }
            else
            {
                return null;
            }
        }

        public SymbolicNameDesc FindDescById(string id)
        {
            return GetAvailableSymbolicNames().SingleOrDefault(s => s.Id == id);
        }

        public string GetInitialText(int number)
        {
            if (!_clientsRepository.GetClients().Any())
            {
                return "Nový text";
            }

            // number indexes the list above. 2 gives "{Jméno a příjmení}", 10 or more finds
            // nothing and falls back, and a negative number skips nothing and gives the first
            // entry.
            var first = GetAvailableSymbolicNames().Skip(number).FirstOrDefault();
            var caption = first?.Caption;

            return caption is null ? "Nový text" : GetSymbolicText(caption);
        }

        public string GetSymbolicText(string caption)
        {
            return "{" + caption + "}";
        }
    }
}
