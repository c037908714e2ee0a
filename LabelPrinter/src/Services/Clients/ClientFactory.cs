/*
 * Copies all ten client fields one to one between the ClientItem model and the serializable
 * ClientDto, in either direction, without validation or defaults.
 */
using LabelPrinter.Models;

namespace LabelPrinter.Services.Clients
{
    public class ClientFactory
    {
        /// <summary>
        /// A null argument throws NullReferenceException on the first property read.
        /// </summary>
        public ClientItem CreateClient(ClientDto dto)
        {
            return new ClientItem(dto.Id, dto.FirstName, dto.LastName, dto.Department, dto.Title, dto.Floor,
                dto.Role, dto.DeviceName, dto.Note1, dto.Note2);
        }

        public ClientDto CreateDto(ClientItem client)
        {
            return new ClientDto(client.Id, client.FirstName, client.LastName, client.Department, client.Title,
                client.Floor, client.Role, client.DeviceName, client.Note1, client.Note2);
        }
    }
}
