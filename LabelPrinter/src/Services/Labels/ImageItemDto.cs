/*
 * Serializable label item carrying raw image bytes and their box; null ImageData renders as an
 * empty image on the canvas.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Labels
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class ImageItemDto : LabelItemDtoBase
    {
        public ImageItemDto(byte[] imageData, LayoutSettingsDto layoutSettingsDto)
        {
            LayoutSettings = layoutSettingsDto;
            ImageData = imageData;
        }

        [DataMember(Order = 0)]
        public byte[] ImageData { get; private set; }

        [DataMember(Order = 1)]
        public LayoutSettingsDto LayoutSettings { get; private set; }
    }
}
