/*
 * A symbolic name whose text comes from filling TextPattern with the client's public property
 * values, keyed by property name. A placeholder that names no ClientDto property makes FormatNamed
 * throw FormatException.
 */
using LabelPrinter.Services.Clients;
using System.Linq;
using System.Reflection;

namespace LabelPrinter.Services.SymbolicNames
{
    public class ClientSymbolicNameDesc : SymbolicNameDesc
    {
        public ClientSymbolicNameDesc(string id, string caption, string description, string textPattern) : base(id, caption, description)
        {
            TextPattern = textPattern;
        }

        protected override string GetTextValueInt(ClientDto client)
        {
            var d = typeof(ClientDto).GetProperties().ToDictionary(p => p.Name, p => p.GetValue(client));
            return NamedFormatter.FormatNamed(TextPattern, d);
        }

        public string TextPattern { get; }
    }
}
