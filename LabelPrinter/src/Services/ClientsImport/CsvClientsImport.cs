/*
 * Writes clients to, and reads them from, semicolon-separated CSV text through ClientDtoMap, so a
 * file produced by Export has the columns and delimiter that Import expects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using LabelPrinter.Services.Clients;

namespace LabelPrinter.Services.ClientsImport
{
    public class CsvClientsImport
    {
        public CsvClientsImport()
        {

        }

        public void Export(TextWriter textWriter, IEnumerable<ClientDto> clients)
        {
            using (var csv = new CsvWriter(textWriter))
            {
                csv.Configuration.RegisterClassMap<ClientDtoMap>();
                csv.Configuration.Delimiter = ";";
                csv.WriteHeader<ClientDto>();
                // Ends the header row so the records start on the next line.
                csv.NextRecord();
                csv.WriteRecords(clients);
            }
        }

        public IEnumerable<ClientDto> Import(TextReader textReader)
        {
            using (var csv = new CsvReader(textReader))
            {
                csv.Configuration.RegisterClassMap<ClientDtoMap>();
                csv.Configuration.Delimiter = ";";
                // GetRecords is lazy, so ToArray reads every row before the reader is disposed.
                return csv.GetRecords<ClientDto>().ToArray();
            }
        }
    }
}
