/*
 * Serializable label item that shows text. Caption is either literal text or a symbolic name that
 * the preview replaces with a client's value; the item is positioned by LayoutSettingsDto and
 * styled by FontSettings.
 */
using System.Runtime.Serialization;


namespace LabelPrinter.Services.Labels
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class CaptionLabelItemDto : LabelItemDtoBase
    {
        public CaptionLabelItemDto(string caption, LayoutSettingsDto layoutSettingsDto, FontSettingsDto fontSettingsDto)
        {
            LayoutSettingsDto = layoutSettingsDto;
            FontSettings = fontSettingsDto;
            Caption = caption;
        }

        [DataMember(Order = 0)]
        public string Caption { get; private set; }

        [DataMember(Order = 1)]
        public LayoutSettingsDto LayoutSettingsDto { get; set; }

        [DataMember(Order = 2)]
        public FontSettingsDto FontSettings { get; private set; }
    }
}
