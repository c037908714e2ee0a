/*
 * Serializable label design: the format id that selects the sheet layout, and the items drawn on
 * each label.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Labels
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class LabelDto
    {
        public LabelDto(string labelFormatId, LabelItemDtoBase[] items)
        {
            LabelFormatId = labelFormatId;
            Items = items;
        }

        /// <summary>
        /// Identifikator použitého formátu štítků
        /// </summary>
        [DataMember(Order = 0)]
        public string LabelFormatId { get; private set; }

        /// <summary>
        /// Declared as the base type, so every concrete item type must be a known type of the
        /// serializer and must be handled in the preview switches.
        /// </summary>
        [DataMember(Order = 1)]
        public LabelItemDtoBase[] Items { get; private set; }
    }
}
