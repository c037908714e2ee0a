/*
 * Converts between the designer's diagram items and a LabelDto in both directions. Create maps
 * each item to an image or caption DTO. Apply clears the collection and rebuilds items from the
 * DTOs. Positions, sizes and font sizes pass through UnitCalculator, so the DTO holds millimetres
 * and the diagram holds units. Images are stored as byte arrays through BitmapSourceConverter.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Diagram;
using LabelPrinter.Views;
using Shell.Interface.Services;

namespace LabelPrinter.Services.Labels
{
    /// <summary>
    /// Turns the designer's items into a label and back. The diagram works in units, the label in
    /// millimetres, font sizes included.
    /// </summary>
    public class LabelDtoFactory
    {
        private readonly UnitCalculator _unitCalculator;
        private readonly DiagramShapeFactory _diagramShapeFactory;

        public LabelDtoFactory(UnitCalculator unitCalculator, DiagramShapeFactory diagramShapeFactory)
        {
            _unitCalculator = unitCalculator;
            _diagramShapeFactory = diagramShapeFactory;
        }

        public LabelDto Create(DiagramItemCollection items, string labelFormatId)
        {
            return new LabelDto(labelFormatId, items.Select(CreateItem).ToArray());
        }

        private LabelItemDtoBase CreateItem(DiagramItem item)
        {
            // Position and size are converted to millimetres here; Apply converts them back with
            // ToUnits.
            var layout = new LayoutSettingsDto(_unitCalculator.ToMm(item.Position.X), _unitCalculator.ToMm(item.Position.Y),
                _unitCalculator.ToMm(item.Width), _unitCalculator.ToMm(item.Height));
            if (item is DiagramImage image)
            {
                // Only a BitmapSource can be turned into bytes; any other image source, or none,
                // is stored as null image data.
                var bitmap = image.Image as BitmapSource;
                return new ImageItemDto(bitmap == null ? null : BitmapSourceConverter.BitmapSource2ByteArray(bitmap), layout);
            }

            // Bold is recorded as true only for FontWeights.Heavy, which is also the weight Apply
            // sets for a bold font, so any other weight is saved as not bold.
            var font = new FontSettingsDto(item.FontFamily.ToString(), _unitCalculator.ToMm(item.FontSize),
                item.FontWeight == FontWeights.Heavy, item.FontStyle == FontStyles.Italic,
                item.TextAlignment, item.VerticalContentAlignment);
            // Every item that is not an image is cast to DiagramShape; any other item type makes
            // this cast throw InvalidCastException.
            return new CaptionLabelItemDto(((DiagramShape)item).Content, layout, font);
        }

        /// <summary>
        /// Replaces the designer's items with the label's.
        /// </summary>
        public void Apply(DiagramItemCollection items, LabelDto labelDto)
        {
            // Clearing first leaves the collection holding only the label's items, added in the
            // DTO's order.
            items.Clear();
            foreach (var itemDto in labelDto.Items)
            {
                DiagramItem item;
                LayoutSettingsDto layout;
                if (itemDto is ImageItemDto imageDto)
                {
                    var image = _diagramShapeFactory.CreateImage();
                    // Null image data gives an image item with no picture.
                    image.Image = imageDto.ImageData == null ? null : BitmapSourceConverter.ByteArray2BitmapSource(imageDto.ImageData);
                    item = image;
                    layout = imageDto.LayoutSettings;
                }
                else
                {
                    // Every DTO that is not an image is taken to be a caption; any other type
                    // makes this cast throw.
                    var captionDto = (CaptionLabelItemDto)itemDto;
                    var caption = _diagramShapeFactory.CreateCaption();
                    caption.Content = captionDto.Caption;
                    caption.FontFamily = new FontFamily(captionDto.FontSettings.FontFamily);
                    // The font size is stored in millimetres and converted back to diagram units,
                    // mirroring ToMm in CreateItem.
                    caption.FontSize = _unitCalculator.ToUnits(captionDto.FontSettings.FontSize);
                    caption.FontWeight = captionDto.FontSettings.FontBold ? FontWeights.Heavy : FontWeights.Normal;
                    caption.FontStyle = captionDto.FontSettings.FontItalic ? FontStyles.Italic : FontStyles.Normal;
                    caption.TextAlignment = captionDto.FontSettings.TextAlignment;
                    caption.VerticalContentAlignment = captionDto.FontSettings.VerticalAlignment;
                    item = caption;
                    layout = captionDto.LayoutSettingsDto;
                }

                // Layout is applied after the type-specific settings, so both branches share the
                // same positioning code.
                item.Position = new Point(_unitCalculator.ToUnits(layout.X), _unitCalculator.ToUnits(layout.Y));
                item.Width = _unitCalculator.ToUnits(layout.Width);
                item.Height = _unitCalculator.ToUnits(layout.Height);
                items.Add(item);
            }
        }
    }
}
