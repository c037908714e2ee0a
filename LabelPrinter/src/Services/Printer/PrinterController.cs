/*
 * Turns a label into raw printer bytes and sends them to a named Windows printer. Print looks up
 * the label's format and has CreateBitmap draw one row of labels side by side into a white bitmap.
 * GetDocument then writes a start sequence and a top offset, followed by the bitmap's band data
 * rowCount times. Each copy is thresholded to a dot grid and sent in 24-row bands, three bytes per
 * column. The bytes pass through the spooler in open, document, page, write order, and finally
 * blocks end the document and close the printer handle.
 */
using Prism.Logging;
using Shell.Interface.Services;
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using LabelPrinter.Services.LabelFormats;
using System.Linq;
using LabelPrinter.Services.Labels;
using LabelPrinter.Services.LabelPreviews;
using LabelPrinter.Services.Activation;
using System.ComponentModel;
using LabelPrinter.Services.Clients;

namespace LabelPrinter.Services.Printer
{
    public class PrinterController
    {
        private readonly CanvasLabelPreview _canvasLabelPreview;
        private readonly LabelFormatProvider _labelFormatProvider;
        private readonly UnitCalculator _unitCalculator;
        /// <summary>
        /// Every ToPx call in this class uses this resolution, so the bitmap size, the label
        /// positions and the start offset all share one pixel grid.
        /// </summary>
        private const int _dpi = 180;

        private readonly IActivationService _activationService;

        public PrinterController(CanvasLabelPreview canvasLabelPreview, LabelFormatProvider labelFormatProvider, UnitCalculator unitCalculator, IActivationService activationService)
        {
            _activationService = activationService;
            _unitCalculator = unitCalculator;
            _labelFormatProvider = labelFormatProvider;
            _canvasLabelPreview = canvasLabelPreview;
        }

        /// <summary>
        /// Draws the label without printing. Single throws unless exactly one available format has
        /// the label's format id. The caller owns the returned bitmap and must dispose it.
        /// </summary>
        public Bitmap CreateBitmap(LabelDto labelDto, ClientDto client, float yCorrection, float xCorrection, bool printCalibrationMarks)
        {
            var labelFormat = _labelFormatProvider.AvailableLabelFormats.Single(f => f.Id == labelDto.LabelFormatId);
            return CreateBitmap(labelDto, client, yCorrection, xCorrection, labelFormat, printCalibrationMarks);
        }

        /// <summary>
        /// yOffset is converted to pixels and written before the image. rowCount is the number of
        /// times the whole bitmap's band data is repeated in this one job, so 0 sends only the
        /// start sequence and the offset.
        /// </summary>
        public void Print(LabelDto labelDto, ClientDto client, string printerName, float yOffset, bool printCalibrationMarks, float yCorrection, float xCorrection, int rowCount)
        {
            var labelFormat = _labelFormatProvider.AvailableLabelFormats.Single(f => f.Id == labelDto.LabelFormatId);

            using (var bmp = CreateBitmap(labelDto, client, yCorrection, xCorrection, labelFormat, printCalibrationMarks))
            {
                // RAW hands the bytes to the spooler unchanged, so the printer receives exactly
                // what GetDocument builds; the format's name becomes the job name.
                var documentInfo = new NativeMethods.DOC_INFO_1()
                {
                    pDataType = "RAW",
                    pDocName = labelFormat.Name
                };

                IntPtr hPrinter = new IntPtr(0);

                // A failed OpenPrinter throws before either finally block is entered, so there is
                // no handle to close.
                if (!NativeMethods.OpenPrinter(printerName.Normalize(), out hPrinter, IntPtr.Zero))
                {
                    throw new Win32Exception();
                }
                try
                {
                    // If this fails, the outer finally still closes the handle, but EndDocPrinter
                    // is skipped because its finally block starts only after this step.
                    if (!NativeMethods.StartDocPrinter(hPrinter, 1, documentInfo))
                    {
                        throw new Win32Exception();
                    }
                    IntPtr pUnmanagedBytes = IntPtr.Zero;
                    try
                    {
                        // WritePrinter takes a pointer and a length, so the built document is
                        // copied into unmanaged memory first.
                        var document = GetDocument(bmp, yOffset, rowCount);
                        pUnmanagedBytes = Marshal.AllocCoTaskMem(document.Length);
                        Marshal.Copy(document, 0, pUnmanagedBytes, document.Length);
                        if (!NativeMethods.StartPagePrinter(hPrinter))
                        {
                            throw new Win32Exception();
                        }
                        if (!NativeMethods.WritePrinter(hPrinter, pUnmanagedBytes, document.Length, out var written))
                        {
                            throw new Win32Exception();
                        }
                        // WritePrinter can report success yet accept fewer bytes than it was
                        // given. A short write therefore becomes an IOException that states both
                        // counts.
                        if (written != document.Length)
                        {
                            throw new IOException($"Tiskárně bylo odesláno jen {written} z {document.Length} bajtů");
                        }
                        NativeMethods.EndPagePrinter(hPrinter);
                    }
                    finally
                    {
                        // Runs whether or not the page was written. The pointer is still zero if
                        // GetDocument threw. The document is ended here before the outer finally
                        // closes the handle.
                        Marshal.FreeCoTaskMem(pUnmanagedBytes);
                        NativeMethods.EndDocPrinter(hPrinter);
                    }
                }
                finally
                {
                    NativeMethods.ClosePrinter(hPrinter);
                }
            }
        }

        /// <summary>
        /// Sizes come from the format, traced for Width 50, WidthCount 2, XMiddleOffset 3,
        /// XSideOffset 2, Height 30 and YMiddleOffset 4. The width is 50·2 + 3·1 + 2·2 = 107 and
        /// the height is 30 + 4 = 34, both in format units until ToPx converts them at 180 dpi.
        /// </summary>
        private Bitmap CreateBitmap(LabelDto labelDto, ClientDto client, float yCorrection, float xCorrection, LabelFormatDto labelFormat, bool printCalibrationMarks)
        {
            // Called before any size is read, so whatever it changes in labelFormat is reflected
            // in every measurement below.
            labelFormat.Correction(xCorrection, yCorrection);

            var labelWidth = (float)(labelFormat.Width * labelFormat.WidthCount);

            var labelHeight = (float)labelFormat.Height;

            // Gaps sit only between labels, so n labels have n − 1 of them; the side offset is
            // added for the left edge and again for the right edge.
            if (labelFormat.XMiddleOffset != null)
            {
                labelWidth += (float)labelFormat.XMiddleOffset * (labelFormat.WidthCount - 1);
            }

            if (labelFormat.YMiddleOffset != null)
            {
                // The vertical gap is added once, and the starting y below splits it evenly above
                // and below the labels.
                labelHeight += (float)labelFormat.YMiddleOffset;
            }

            if (labelFormat.XSideOffset != null)
            {
                labelWidth += (float)labelFormat.XSideOffset * 2;
            }

            var bitmapWidth = _unitCalculator.ToPx(labelWidth, _dpi);
            var bitmapHeight = _unitCalculator.ToPx(labelHeight, _dpi);

            var bmp = new Bitmap(bitmapWidth, bitmapHeight);

            var graphics = Graphics.FromImage(bmp);
            // A new Bitmap starts as transparent black, whose RGB luminance of 0 would threshold
            // to dark dots. Filling it with white makes unused areas print blank.
            graphics.FillRectangle(System.Drawing.Brushes.White, new RectangleF(0, 0, bmp.Width, bmp.Height));

            var labelDrawingArea = new List<RectangleF>();

            // Areas stay in format units. In the example they start at x = 2 and x = 2 + 50 + 3 =
            // 55, both at y = 4 / 2 = 2.
            float x = (float)(labelFormat.XSideOffset ?? 0);
            float y = labelFormat.YMiddleOffset != null ? (float)labelFormat.YMiddleOffset / 2 : 0;
            for (int i = 0; i < labelFormat.WidthCount; i++)
            {
                float width = (float)labelFormat.Width;
                float height = (float)labelFormat.Height;
                var area = new RectangleF(x, y, width, height);
                labelDrawingArea.Add(area);
                x += width;
                if (labelFormat.XMiddleOffset != null)
                {
                    x += (float)labelFormat.XMiddleOffset;
                }
            }

            // Marks are drawn first so the labels painted next lie on top of them.
            if (printCalibrationMarks)
            {
                _canvasLabelPreview.PrintCalibrationMarks(graphics, labelDrawingArea, 0, 0);
            }

            foreach (var area in labelDrawingArea)
            {
                // The position is passed in pixels, the area's y before its x.
                _canvasLabelPreview.Preview(graphics, labelDto, client, _unitCalculator.ToPx(area.Y,_dpi), _unitCalculator.ToPx(area.X, _dpi));
            }

            // Without activation, both diagonals are drawn across each label area on top of the
            // finished content.
            if (!_activationService.IsActivated)
            {
                foreach (var area in labelDrawingArea)
                {
                    graphics.DrawLines(System.Drawing.Pens.Black,
                    new Point[] { new Point(_unitCalculator.ToPx(area.X, _dpi), _unitCalculator.ToPx(area.Y, _dpi)),
                          new Point(_unitCalculator.ToPx(area.X + area.Width, _dpi), _unitCalculator.ToPx(area.Y + area.Height, _dpi))});
                    graphics.DrawLines(System.Drawing.Pens.Black,
                    new Point[] { new Point(_unitCalculator.ToPx(area.X, _dpi), _unitCalculator.ToPx(area.Y + area.Height, _dpi)),
                          new Point(_unitCalculator.ToPx(area.X + area.Width, _dpi), _unitCalculator.ToPx(area.Y, _dpi))});
                }
            }

            // The drawing context is released before the bitmap is returned; the bitmap itself
            // stays alive for the caller.
            graphics.Dispose();
            return bmp;
        }

        /// <summary>
        /// Assembles the whole job in memory: a fixed start sequence, the top offset, and then
        /// rowCount copies of the bitmap's band data.
        /// </summary>
        private byte[] GetDocument(Bitmap bmp, float yOffset, int rowCount)
        {
            using (var stream = new MemoryStream())
            using (var bw = new BinaryWriter(stream))
            {
                // BinaryWriter writes a char through its text encoding; for these ASCII values
                // that is one byte each, the same as writing the byte.
                bw.Write((char)27);
                bw.Write((char)64);
                bw.Write(new byte[] { 27, 40, 85, 1, 0, 20 });



                bw.Write(new byte[] { 27, 36, 00, 00 });
                // The count after 27,74 is a single byte, so the offset is split into chunks of at
                // most 255. For example, 600 px gives 255, 255 and 90; a value of 0 or less sends
                // nothing.
                for (int i = _unitCalculator.ToPx(yOffset, _dpi); i > 0; i -= byte.MaxValue)
                {
                    byte numOfDots = i > byte.MaxValue ? byte.MaxValue : (byte)i;
                    bw.Write(new byte[] { 27, 74, numOfDots });
                }

                // Each pass thresholds the bitmap again and appends its full band data, so the
                // same image follows itself rowCount times.
                for (int i = 0; i < rowCount; i++)
                {
                    GetBitmapData(bw, bmp);
                }

                bw.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes one copy of the image in 24-row bands. Each band begins with a header that
        /// carries the column count as a low and a high byte. Three bytes then follow for every
        /// column, covering the band's 24 rows from top to bottom.
        /// </summary>
        private void GetBitmapData(BinaryWriter bw, Bitmap bmp)
        {
            var data = GetBitmapData(bmp);
            BitArray dots = data.Dots;
            var width = BitConverter.GetBytes(data.Width);
            int offset = 0;

            // This three-byte sequence is sent once per copy, before the first band.
            bw.Write((char)27);
            bw.Write('3');
            bw.Write((byte)24);

            while (offset < data.Height)
            {
                bw.Write((char)27);
                bw.Write('*');         // bit-image mode
                bw.Write((byte)39);    // 24-dot triple-density
                bw.Write(width[0]);  // width low byte
                bw.Write(width[1]);  // width high byte

                for (int x = 0; x < data.Width; ++x)
                {
                    for (int k = 0; k < 3; ++k)
                    {
                        byte slice = 0;
                        for (int b = 0; b < 8; ++b)
                        {
                            // offset is always a multiple of 24, so offset / 8 is exact. For
                            // offset 24, k = 1 and b = 3 this reads row 24 + 8 + 3 = 35. The top
                            // row of each group of eight goes into the high bit.
                            int y = (((offset / 8) + k) * 8) + b;
                            int i = (y * data.Width) + x;
                            bool v = false;
                            // Rows below the image give an index at or past the end of dots, so
                            // the last band is padded with blank dots.
                            if (i < dots.Length)
                                v = dots[i];
                            slice |= (byte)((v ? 1 : 0) << (7 - b));
                        }

                        bw.Write(slice);
                    }
                }
                offset += 24;
                bw.Write(new byte[] { 27, 36, 00, 00 });
                // After a full band the trailing 27,74 carries 24. After the last band it carries
                // only the rows that band covered. For height 100 the bands start at 0, 24, 48, 72
                // and 96, and the last one sends 24 − (120 − 100) = 4.
                int diff = offset - data.Height;
                if (diff > 0)
                {
                    bw.Write(new byte[] { 27, 74, (byte)(24 - diff) });
                }
                else
                {
                    bw.Write(new byte[] { 27, 74, 24 });
                }
            }
        }

        /// <summary>
        /// Thresholds every pixel to one dot flag, stored at index y·width + x, which is the order
        /// the band writer reads back.
        /// </summary>
        private BitmapData GetBitmapData(Bitmap bitmap)
        {
            var threshold = 127;
            var index = 0;
            double multiplier = (double)bitmap.Width / bitmap.Width;
            int height = (int)(bitmap.Height * multiplier);
            int width = (int)(bitmap.Width * multiplier);
            var dimensions = height * width;
            var dots = new BitArray(dimensions);

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var _x = (int)(x / multiplier);
                    var _y = (int)(y / multiplier);
                    var color = bitmap.GetPixel(_x, _y);
                    // Pure red (255,0,0) gives 76 and prints as a dot, while mid-grey
                    // (128,128,128) gives 128 and stays blank. Alpha is ignored, so only RGB
                    // counts.
                    var luminance = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
                    dots[index] = (luminance < threshold);
                    index++;
                }
            }

            return new BitmapData(dots, height, width);
        }
    }
}
