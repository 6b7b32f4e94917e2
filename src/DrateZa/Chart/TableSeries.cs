/*
 * Writes a column of text labels beside the chart. For each interior division of the time axis it
 * prints the time, the bit depth and the well depth at that moment. Draw lays out StepsCount rows
 * down from the top edge, and Linterp estimates each depth linearly between the rows on either
 * side of it.
 */
using AlvotoSaubReport.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Extgstate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrateZa.Chart
{
    class TableSeries : ISeries
    {
        public string Title { get; set; }
        public Color Color { get; set; }
        public int StepsCount { get; set; }
        public double MaxValue { get; set; } = 100;
        public double MinValue { get; set; } = 0;
        public Func<DataSaubReport, float?> WellDepthAccessor { get; set; }
        public Func<DataSaubReport, float?> BitDepthAccessor  { get; set; }
        public PdfFont FontBase { get; set; }


        public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
        {
            if (!data.Any() || rectangle.GetWidth() < 0.01 || rectangle.GetHeight() < 0.01 || step.Ticks == 0) return;
            float fSize = 8;
            // StepsCount has no initializer here, so it must be set before Draw, since it divides
            // both the height and the step.
            float stepY = rectangle.GetHeight() / StepsCount;

            // The baseline starts (8 - 4) / 2 = 2 units below the top edge, and row i is drawn i *
            // stepY further down.
            float py = rectangle.GetY() + rectangle.GetHeight() - (fSize - 4) / 2;

            // The time column is 25 units in from the right edge, bit depth is 48 units in from
            // it, and well depth is at the left edge.
            float px1 = rectangle.GetX() + rectangle.GetWidth() - 25;
            float px2 = rectangle.GetX() + rectangle.GetWidth() - 48;
            float px3 = rectangle.GetX() ;

            float y = stepY;
            canvas.SetFontAndSize(FontBase, fSize)
                .SetFillColor(Color);
            TimeSpan ts = step / StepsCount;
            // Rows run from 1 to StepsCount - 1, which leaves the top and bottom lines unlabelled.
            // Example: a 65-minute step with StepsCount 65 gives a label every minute, starting at
            // begin plus 1 minute.
            for (int i = 1; i < StepsCount; i++, y = i * stepY)
            {
                DateTime val = begin + ts * i;
                string text = val.ToString("HH:mm");
                // The "#0" format prints whole numbers only, and a null result leaves the cell
                // empty.
                string textBit = Linterp(val, data, BitDepthAccessor)?.ToString("#0") ?? "";
                string textWell = Linterp(val, data, WellDepthAccessor)?.ToString("#0") ?? "";

                canvas.BeginText()
                    .MoveText(px1, py - y)
                    .ShowText(text)
                    .EndText()
                    .BeginText()
                    .MoveText(px2, py - y)
                    .ShowText(textBit)
                    .EndText()
                    .BeginText()
                    .MoveText(px3, py - y)
                    .ShowText(textWell)
                    .EndText();
            }
        }

        /// <summary>
        /// Expects data in date order: leftRow is the last row at or before date, and rightRow is
        /// the first row at or after it. Outside the data range, the value of the nearest end row
        /// is returned. Null values carry through the arithmetic to a null result.
        /// </summary>
        static double? Linterp(DateTime date, IEnumerable<DataSaubReport> data, Func<DataSaubReport, float?> accessor)
        {
            if (!data.Any()) return default;
            var leftRow = data.LastOrDefault(d => d.Date <= date);
            var rightRow = data.FirstOrDefault(d => d.Date >= date);
            if (leftRow == null && rightRow == null) return default;
            if (leftRow == null && rightRow != null)
            {
                return accessor(rightRow);
            }
            if (rightRow == null && leftRow != null)
            {
                return accessor(leftRow);
            }
            if (leftRow.Date == rightRow.Date) return accessor(leftRow);
            var accessorLeft = accessor(leftRow);
            var accessorRight = accessor(rightRow);
            var dMax = accessorRight - accessorLeft;
            double timeInterval = (rightRow.Date - leftRow.Date).TotalSeconds;
            var rateOffset = dMax / timeInterval;
            // Example: 1000 at 10:00 and 1010 at 10:10 give a rate of 10/600 per second, so 10:05
            // yields 1005.
            double? dx = accessorLeft + rateOffset * (date - leftRow.Date).TotalSeconds;
            return dx;
        }
    }
}
