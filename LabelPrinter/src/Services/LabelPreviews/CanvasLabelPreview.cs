/*
 * Renders label designs filled with one client's data in two ways. The first draws into a
 * System.Drawing Graphics at a fixed 180 dpi, where only caption items are drawn. The second
 * builds a WPF Canvas, where captions and images are repeated for every label across the sheet.
 * Both paths get caption text through GetContent, which swaps a symbolic name for the client's
 * value. Both convert layout values with UnitCalculator: to pixels for Graphics and to WPF units
 * for the Canvas. PrintCalibrationMarks draws corner marks on the same Graphics around a set of
 * label rectangles.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using LabelPrinter.Services.Activation;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.Labels;
using LabelPrinter.Services.LabelFormats;
using LabelPrinter.Services.SymbolicNames;
using Shell.Interface.Services;
using Drawing = System.Drawing;

namespace LabelPrinter.Services.LabelPreviews
{
    public class CanvasLabelPreview
    {
        /// <summary>
        /// Fixed resolution passed to every ToPx conversion in the Graphics path, so the text and
        /// the calibration marks share one scale.
        /// </summary>
        private const int Dpi = 180;
        private readonly LabelFormatProvider _labelFormatProvider;
        private readonly UnitCalculator _unitCalculator;
        private readonly SymbolicNamesProvider _symbolicNamesProvider;
        private readonly IActivationService _activationService;

        public CanvasLabelPreview(LabelFormatProvider labelFormatProvider, UnitCalculator unitCalculator, SymbolicNamesProvider symbolicNamesProvider, IActivationService activationService)
        {
            _activationService = activationService;
            _symbolicNamesProvider = symbolicNamesProvider;
            _unitCalculator = unitCalculator;
            _labelFormatProvider = labelFormatProvider;
        }
        /// <summary>
        /// Draws four L-shaped corner marks around the area spanned by clientSizes. The list must
        /// not be empty, since index 0 throws otherwise. It must also be ordered with the top-left
        /// rectangle first and the bottom-right last, because only those two define the bounds.
        /// </summary>
        public void PrintCalibrationMarks(Drawing.Graphics graphics, System.Collections.Generic.List<Drawing.RectangleF> clientSizes, float yOffset, float xOffset)
        {
            // The offsets shift the whole area, so the marks keep the size of the labels.
            var  left = xOffset + clientSizes[0].X;
            var right = xOffset + clientSizes.Last().X + clientSizes.Last().Width;
            var  top = yOffset + clientSizes[0].Y;
            var down = yOffset + clientSizes.Last().Y + clientSizes.Last().Height;

            var leftPx = _unitCalculator.ToPx(left, Dpi);
            // Subtracting one keeps the right and bottom marks on the last pixel inside the area
            // rather than the first pixel past it.
            var rightPx = _unitCalculator.ToPx(right, Dpi) - 1;
            var topPx = _unitCalculator.ToPx(top, Dpi);
            var downPx = _unitCalculator.ToPx(down, Dpi) - 1;

            // Arm length of each mark is a fifth of the area height in whole pixels, used both
            // vertically and horizontally. For example, topPx 0 and downPx 99 give arms of 19
            // pixels.
            var offset = (downPx - topPx)/5;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Pens.Black' is unsupported on: 'ios', 'maccatalyst', 'tvos'
            // Each mark is a three-point polyline: it runs from the arm end along one edge, to the
            // corner, then along the other edge. These two calls draw the top corners and the next
            // two the bottom corners.
            graphics.DrawLines(Drawing.Pens.Black, new[] { new Drawing.Point(leftPx, topPx + offset), new Drawing.Point(leftPx, topPx), new Drawing.Point(leftPx + offset, topPx) });
            graphics.DrawLines(Drawing.Pens.Black, new[] { new Drawing.Point(rightPx - offset, topPx), new Drawing.Point(rightPx, topPx), new Drawing.Point(rightPx, topPx + offset) });

            graphics.DrawLines(Drawing.Pens.Black, new[] { new Drawing.Point(leftPx, downPx - offset), new Drawing.Point(leftPx, downPx), new Drawing.Point(leftPx + offset, downPx) });
            graphics.DrawLines(Drawing.Pens.Black, new[] { new Drawing.Point(rightPx - offset, downPx), new Drawing.Point(rightPx, downPx), new Drawing.Point(rightPx, downPx - offset) });
#pragma warning restore CA1416
        }

        /// <summary>
        /// Draws the caption items of one label copy at the given pixel offsets, without the
        /// WidthCount repetition that the Canvas path performs.
        /// </summary>
        public void Preview(Drawing.Graphics graphics, LabelDto labelDto, ClientDto client, float yOffset, float xOffset)
        {
            float top = yOffset;
            // Single throws InvalidOperationException when LabelFormatId matches no available
            // format.
            var labelFormat = _labelFormatProvider.AvailableLabelFormats.Single(f => f.Id == labelDto.LabelFormatId);
            foreach (LabelItemDtoBase item in labelDto.Items)
            {
                switch (item)
                {
                    case CaptionLabelItemDto captionLabelItemDto:
                    {
                        var stringFormat = new Drawing.StringFormat();
                        switch (captionLabelItemDto.FontSettings.TextAlignment)
                        {
                            case TextAlignment.Left:
                                stringFormat.Alignment = Drawing.StringAlignment.Near;
                                break;
                            case TextAlignment.Right:
                                stringFormat.Alignment = Drawing.StringAlignment.Far;
                                break;
                            case TextAlignment.Center:
                                stringFormat.Alignment = Drawing.StringAlignment.Center;
                                break;
                            // StringAlignment offers only Near, Center and Far, so Justify is
                            // drawn centred.
                            case TextAlignment.Justify:
                                stringFormat.Alignment = Drawing.StringAlignment.Center;
                                break;
                            default:
                                throw new System.ArgumentOutOfRangeException();
                        }
                        switch (captionLabelItemDto.FontSettings.VerticalAlignment)
                        {
                            case System.Windows.VerticalAlignment.Bottom:
                                stringFormat.LineAlignment = Drawing.StringAlignment.Far;
                                break;
                            case System.Windows.VerticalAlignment.Center:
                                stringFormat.LineAlignment = Drawing.StringAlignment.Center;
                                break;
                            case System.Windows.VerticalAlignment.Top:
                                stringFormat.LineAlignment = Drawing.StringAlignment.Near;
                                break;
                            // Stretch is likewise drawn vertically centred; any enum value outside
                            // the four cases throws.
                            case System.Windows.VerticalAlignment.Stretch:
                                stringFormat.LineAlignment = Drawing.StringAlignment.Center;
                                break;
                            default:
                                throw new System.ArgumentOutOfRangeException();
                        }

                        // Caption text, or that client's value when the caption is a symbolic name
                        // and a client is given.
                        var text = GetContent(captionLabelItemDto, client);

                        var fontStyle = Drawing.FontStyle.Regular;
                        if (captionLabelItemDto.FontSettings.FontBold)
                        {
                            fontStyle |= Drawing.FontStyle.Bold;
                        }
                        if (captionLabelItemDto.FontSettings.FontItalic)
                        {
                            fontStyle |= Drawing.FontStyle.Italic;
                        }
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FontFamily' is unsupported on: 'ios', 'maccatalyst', 'tvos'
                        // Font size goes through the same ToPx conversion as the layout, and the
                        // font is created in GraphicsUnit.Pixel, so text and boxes share one
                        // scale.
                        var pixel = _unitCalculator.ToPx((float)captionLabelItemDto.FontSettings.FontSize, Dpi);
                        var fontFamily = new Drawing.FontFamily(captionLabelItemDto.FontSettings.FontFamily);
                        Drawing.Font font = new Drawing.Font(fontFamily, pixel, fontStyle, Drawing.GraphicsUnit.Pixel);
                        // Offsets are added after conversion, so here they are pixel values;
                        // PrintCalibrationMarks instead adds its offsets before conversion, in
                        // label units.
                        var left = _unitCalculator.ToPx((float)captionLabelItemDto.LayoutSettingsDto.X, Dpi) + xOffset;
                        var tmpTop = _unitCalculator.ToPx((float)captionLabelItemDto.LayoutSettingsDto.Y, Dpi) + top;
                        var width = _unitCalculator.ToPx((float)captionLabelItemDto.LayoutSettingsDto.Width, Dpi);
                        var height = _unitCalculator.ToPx((float)captionLabelItemDto.LayoutSettingsDto.Height, Dpi);
                        graphics.DrawString(text, font, Drawing.Brushes.Black, new Drawing.RectangleF(left, tmpTop, width, height), stringFormat);
                        // Font, family and format are created per item and released right after
                        // drawing.
                        font.Dispose();
                        fontFamily.Dispose();
                        stringFormat.Dispose();
#pragma warning restore CA1416
                        break;
                    }
                    // Image items produce no output on this path.
                    case ImageItemDto _:
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }



        /// <summary>
        /// Hack: FixedSize because of print resolution
        /// </summary>
        private static System.Drawing.Image FixedSize(Drawing.Image imgPhoto, int width, int height)
        {
            // Scales imgPhoto to fit a width x height box while keeping its aspect ratio, and
            // centres it on a white background.
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            float nPercent;
            float nPercentW;
            float nPercentH;
            
            nPercentW = (float)width / sourceWidth;
            nPercentH = (float)height / sourceHeight;
            // The smaller factor wins, and the spare space is split evenly on the other axis. For
            // example, a 200x100 image into a 100x100 box gives factors 0.5 and 1, so 0.5 is used,
            // the result is 100x50 and destY is 25.
            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
                destX = System.Convert.ToInt16((width - (sourceWidth * nPercent)) / 2);
            }
            else
            {
                nPercent = nPercentW;
                destY = System.Convert.ToInt16((height - (sourceHeight * nPercent)) / 2);
            }

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
#pragma warning disable CA1416 // Ověřte kompatibilitu platformy
            // The output always has the requested size in 24-bit RGB without alpha, and copies the
            // source's horizontal and vertical dpi.
            Drawing.Bitmap bmPhoto = new Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);

            Drawing.Graphics grPhoto = Drawing.Graphics.FromImage(bmPhoto);
            // Clearing to white fills the bands left around the scaled image.
            grPhoto.Clear(Drawing.Color.White);
            grPhoto.InterpolationMode = Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            grPhoto.DrawImage(imgPhoto,
                new Drawing.Rectangle(destX, destY, destWidth, destHeight),
                new Drawing.Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                Drawing.GraphicsUnit.Pixel);

            grPhoto.Dispose();
#pragma warning restore CA1416 // Ověřte kompatibilitu platformy

            return bmPhoto;
        }

        /// <summary>
        /// Rebuilds the on-screen preview from scratch. It sizes the canvas to the whole row of
        /// labels, optionally lays down a background picture, and draws one copy of the items per
        /// label across. When not activated, it adds a cross over everything.
        /// </summary>
        public void Preview(Canvas canvas, LabelDto labelDto, ClientDto client, string backgroundPicture)
        {
            canvas.Children.Clear();

            var labelFormat = _labelFormatProvider.AvailableLabelFormats.Single(f => f.Id == labelDto.LabelFormatId);
            // The canvas covers all labels side by side; for example, the 2x38x17 format gives a
            // height of ToUnits(17) and a width of ToUnits(38) times 2.
            canvas.Height = _unitCalculator.ToUnits(labelFormat.Height);
            canvas.Width = _unitCalculator.ToUnits(labelFormat.Width) * labelFormat.WidthCount;
            // backgroundPicture must be an absolute URI string, since System.Uri rejects relative
            // paths. Because it is added first, it stays beneath the items drawn later.
            if (backgroundPicture != null)
            {
                var image = new System.Windows.Controls.Image();
                image.Source = new BitmapImage(new System.Uri(backgroundPicture));
                image.Width = canvas.Width;
                image.Height = canvas.Height;
                image.Stretch = Stretch.Uniform;
                Canvas.SetLeft(image, 0);
                Canvas.SetTop(image, 0);
                canvas.Children.Add(image);
            }
            // Each copy is shifted right by whole label widths: copy 0 at 0, copy 1 at
            // ToUnits(Width).
            for (int i = 0; i < labelFormat.WidthCount; i++)
            {
                DrawItemsToCanvas(canvas, labelDto, client, i * _unitCalculator.ToUnits(labelFormat.Width));
            }

            // Without activation, two diagonals are added last and cross the whole canvas above
            // all items.
            if (!_activationService.IsActivated)
            {
                Line legacy = new Line
                {
                    X1 = 0,
                    Y1 = 0,
                    X2 = canvas.Width,
                    Y2 = canvas.Height,
                    Stroke = Brushes.Black
                };
                canvas.Children.Add(legacy);

                Line legacy2 = new Line
                {
                    X1 = 0,
                    Y1 = canvas.Height,
                    X2 = canvas.Width,
                    Y2 = 0,
                    Stroke = Brushes.Black
                };
                canvas.Children.Add(legacy2);
            }
        }

        /// <summary>
        /// Adds one WPF element per item, offsetting only X by leftOffset while Y is used as
        /// stored. Any item type other than caption or image throws.
        /// </summary>
        private void DrawItemsToCanvas(Canvas canvas, LabelDto labelDto, ClientDto client, double leftOffset)
        {
            foreach (LabelItemDtoBase item in labelDto.Items)
            {
                switch (item)
                {
                    case CaptionLabelItemDto captionLabelItemDto:
                    {
                        // The Border fixes the box size, and the wrapping TextBlock inside it is
                        // aligned within that box.
                        var border = new Border();
                        var label = new TextBlock();
                        border.Child = label;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Text = GetContent(captionLabelItemDto, client);
                        SetupFont(captionLabelItemDto, label);
                        border.Width = _unitCalculator.ToUnits(captionLabelItemDto.LayoutSettingsDto.Width);
                        border.Height = _unitCalculator.ToUnits(captionLabelItemDto.LayoutSettingsDto.Height);
                        // Unlike the Graphics path, Justify and Stretch pass through unchanged
                        // here.
                        label.TextAlignment = captionLabelItemDto.FontSettings.TextAlignment;
                        label.VerticalAlignment = captionLabelItemDto.FontSettings.VerticalAlignment;
                        Canvas.SetLeft(border, _unitCalculator.ToUnits(captionLabelItemDto.LayoutSettingsDto.X) + leftOffset);
                        Canvas.SetTop(border, _unitCalculator.ToUnits(captionLabelItemDto.LayoutSettingsDto.Y));
                        canvas.Children.Add(border);
                        break;
                    }
                    case ImageItemDto imageItemDto:
                    {
                        var image = new System.Windows.Controls.Image();
                        image.Width = _unitCalculator.ToUnits(imageItemDto.LayoutSettings.Width);
                        image.Height = _unitCalculator.ToUnits(imageItemDto.LayoutSettings.Height);
                        // Missing image data leaves an empty Image that still takes its place on
                        // the canvas.
                        image.Source = imageItemDto.ImageData == null ? null : BitmapSourceConverter.ByteArray2BitmapSource(imageItemDto.ImageData);
                        Canvas.SetLeft(image, _unitCalculator.ToUnits(imageItemDto.LayoutSettings.X) + leftOffset);
                        Canvas.SetTop(image, _unitCalculator.ToUnits(imageItemDto.LayoutSettings.Y));
                        canvas.Children.Add(image);
                        break;
                    }
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        private void SetupFont(CaptionLabelItemDto captionLabelItemDto, TextBlock label)
        {
            // Font size uses ToUnits, the same scale as the layout, so text keeps its proportion
            // to the box.
            label.FontSize = _unitCalculator.ToUnits(captionLabelItemDto.FontSettings.FontSize);
            label.FontFamily = new FontFamily(captionLabelItemDto.FontSettings.FontFamily);
            // Bold maps to the Heavy weight.
            label.FontWeight = captionLabelItemDto.FontSettings.FontBold ? FontWeights.Heavy : FontWeights.Normal;
            label.FontStyle = captionLabelItemDto.FontSettings.FontItalic ? FontStyles.Italic : FontStyles.Normal;
        }

        /// <summary>
        /// Returns the caption itself unless it is a known symbolic name and a client is present;
        /// in that case the symbolic name supplies the client's value. A null client therefore
        /// shows the raw symbolic names.
        /// </summary>
        private string GetContent(CaptionLabelItemDto captionLabelItemDto, ClientDto clientDto)
        {
            SymbolicNameDesc symbolicNameDesc = _symbolicNamesProvider.FindDescByItemText(captionLabelItemDto.Caption);
            if (symbolicNameDesc == null || clientDto == null)
            {
                return captionLabelItemDto.Caption;
            }

            return symbolicNameDesc.GetTextValue(clientDto);
        }
    }
}
