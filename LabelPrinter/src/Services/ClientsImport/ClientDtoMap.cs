/*
 * Maps ClientDto properties to nine CSV columns in a fixed order. Each column has a header name,
 * plus an ASCII alternative where the name has diacritics. First and last name are required, and
 * all other columns are optional when reading.
 */
using CsvHelper.Configuration;
using LabelPrinter.Services.Clients;

namespace LabelPrinter.Services.ClientsImport
{
    public class ClientDtoMap : ClassMap<ClientDto>
    {
        public ClientDtoMap()
        {
            // Either header spelling matches on import.
            Map(m => m.FirstName).Index(0).Name("Jméno", "Jmeno");
            Map(m => m.LastName).Index(1).Name("Příjmení", "Prijmeni");
            Map(m => m.Department).Index(2).Name("Oddělení", "Oddeleni").Optional();
            Map(m => m.Title).Index(3).Name("Titul").Optional();
            Map(m => m.Floor).Index(4).Name("Poschodí", "Poschodi").Optional();
            Map(m => m.Role).Index(5).Name("Role").Optional();
            Map(m => m.DeviceName).Index(6).Name("Název zařízení", "Nazev zarizeni").Optional();
            Map(m => m.Note1).Index(7).Name("Poznámka 1", "Poznamka 1").Optional();
            Map(m => m.Note2).Index(8).Name("Poznámka 2", "Poznamka 2").Optional();
        }
    }
}
