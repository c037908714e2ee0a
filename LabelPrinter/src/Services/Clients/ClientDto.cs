/*
 * Data contract for one client record in XML. Each of the ten fields has an explicit Order that
 * fixes the sequence of serialized elements, so reordering them changes the format. Id is written
 * last even though the constructor takes it first.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Clients
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class ClientDto
    {
        public ClientDto(int id, string firstName, string lastName, string department,
            string title, string floor, string role, string deviceName, string note1, string note2)
        {
            Id = id;
            Note2 = note2;
            Note1 = note1;
            DeviceName = deviceName;
            Role = role;
            Floor = floor;
            Title = title;
            Department = department;
            LastName = lastName;
            FirstName = firstName;
        }

        /// <summary>
        /// Leaves every string null and Id at zero; the public setters let callers fill the values
        /// afterwards.
        /// </summary>
        public ClientDto()
        {
        }

        [DataMember(Order = 1)]
        public string FirstName { get; set; }

        [DataMember(Order = 2)]
        public string LastName { get; set; }

        [DataMember(Order = 3)]
        public string Department { get; set; }

        [DataMember(Order = 4)]
        public string Title { get; set; }

        [DataMember(Order = 5)]
        public string Floor { get; set; }

        [DataMember(Order = 6)]
        public string Role { get; set; }

        [DataMember(Order = 7)]
        public string DeviceName { get; set; }

        [DataMember(Order = 8)]
        public string Note1 { get; set; }

        [DataMember(Order = 9)]
        public string Note2 { get; set; }

        [DataMember(Order = 10)]
        public int Id { get; set; }
    }
}
