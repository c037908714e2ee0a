/*
 * Base for a named value a label can show: an id, a caption and a description. The client-specific
 * text comes from a subclass through GetTextValueInt, which the public GetTextValue forwards to.
 */
using LabelPrinter.Services.Clients;
using System.ComponentModel;

namespace LabelPrinter.Services.SymbolicNames
{
    public abstract class SymbolicNameDesc
    {
        protected abstract string GetTextValueInt(ClientDto client);

        public SymbolicNameDesc(string id, string caption, string description)
        {
            Caption = caption;
            Description = description;
            Id = id;
        }

        public string Id { get; }
        public string Description { get; }
        public string Caption { get; }

        public string GetTextValue(ClientDto client)
        {
            return GetTextValueInt(client);
        }
    }
}
