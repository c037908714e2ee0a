/*
 * Serializable wrapper holding an array of ClientDto so a whole client list is written as one XML
 * document.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Clients
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class ClientsDto
    {
        public ClientsDto(ClientDto[] clients)
        {
            Clients = clients;
        }

        [DataMember(Order = 1)]
        public ClientDto[] Clients { get; private set; }
    }
}
