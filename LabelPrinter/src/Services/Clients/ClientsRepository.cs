/*
 * Stores the client list as one indented XML document at the path given by the files provider,
 * using a DataContractSerializer built for the ClientsDto wrapper. GetClients reads the whole file
 * back and unwraps its array. SaveClients wraps the given clients and rewrites the file from
 * scratch. The two methods share no state besides the injected services, so they may be called in
 * any order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml;
using LabelPrinter.Services.Files;
using Prism.Logging;

namespace LabelPrinter.Services.Clients
{
    public class ClientsRepository
    {
        private readonly IFilesProvider _filesProvider;
        private readonly ILoggerFacade _loggerFacade;

        public ClientsRepository(IFilesProvider filesProvider, ILoggerFacade loggerFacade)
        {
            _loggerFacade = loggerFacade;
            _filesProvider = filesProvider;
        }

        public IEnumerable<ClientDto> GetClients()
        {
            _loggerFacade.Log("Načítám seznam klientů", Category.Debug, Priority.None);

            DataContractSerializer serializer = CreateDataContractSerializer();

            // A missing file counts as no clients, so a first run returns an empty array instead
            // of failing on open.
            if (!File.Exists(_filesProvider.ClientsFileName))
            {
                return new ClientDto[0];
            }

            ClientsDto clients;

            // create a Stream
            using (FileStream fs = new FileStream(_filesProvider.ClientsFileName, FileMode.Open))
            {
                // The cast holds because SaveClients writes a ClientsDto as the root object.
                clients = (ClientsDto)serializer.ReadObject(fs);
            }

            return clients.Clients;
        }

        public void SaveClients(IEnumerable<ClientDto> clients)
        {
            _loggerFacade.Log("Ukládám seznam klientů", Category.Debug, Priority.None);

            DataContractSerializer serializer = CreateDataContractSerializer();

            var clientsDto = new ClientsDto(clients.ToArray());

            var writerSettings = new XmlWriterSettings
            {
                Indent = true
            };

            // create a Stream
            using (FileStream fs = new FileStream(_filesProvider.ClientsFileName, FileMode.Create))
            {
                using (var xmlWriter = XmlWriter.Create(fs, writerSettings))
                {
                    serializer.WriteObject(xmlWriter, clientsDto);
                }
            }
        }

        static DataContractSerializer CreateDataContractSerializer()
        {
            return new DataContractSerializer(typeof(ClientsDto));
        }
    }
}
