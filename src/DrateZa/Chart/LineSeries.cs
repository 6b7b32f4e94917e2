/*
 * Plots one numeric field of the report rows as a stroked polyline, with the value on the
 * horizontal axis and time running down from the top edge. Local Px and Py functions scale each
 * point and clamp it to the rectangle, so out-of-range points sit on the border. Accessor picks
 * the plotted value and must be set before Draw.
 */
using AlvotoSaubReport.Model;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrateZa.Chart
{
    class LineSeries : ISeries
    {
        public string Title { get; set; }
        public Color Color { get; set; } = new DeviceRgb(180, 180, 180);
        public int StepsCount { get; set; } = 65;
        public double MaxValue { get; set; } = 100;
        public double MinValue { get; set; } = 0;
        public Func<DataSaubReport, double?> Accessor { get; set; }

        public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
        {
            var Left = rectangle.GetLeft();
            var Top = rectangle.GetTop();
            var Width = rectangle.GetWidth();
            var Height = rectangle.GetHeight();
            var Right = rectangle.GetRight();
            var Bottom = rectangle.GetBottom();
            // Draws nothing when there is no data, the area is degenerate or step is zero, because
            // a zero step would make scaleY infinite.
            if (!data.Any() || Width < 0.01 || Height < 0.01 || step.Ticks == 0) return;
            // Equal bounds would divide by zero in scaleX.
            if (MaxValue == MinValue) return;
            // Example: MinValue 0, MaxValue 100, Width 200 and Left 10 give scaleX 2, so the value
            // 50 maps to x 110.
            double scaleX = Width / (MaxValue - MinValue);
            double scaleY = Height / step.TotalSeconds;
            // The path starts at the first row, and a null first value is treated as 0.
            double currentVal = Accessor(data.First()) ?? 0;
            DateTime currentDate = data.First().Date;
            float Px(double val) { var x = scaleX * (val - MinValue) + Left; return x > Right ? Right : x < Left ? Left : (float)x; }
            float Py(DateTime val) { double y = Top - scaleY * (val - begin).TotalSeconds; y = y > Top ? Top : y < Bottom ? Bottom : y; return (float)y; }

            float x = Px(currentVal);
            float y = Py(currentDate);
            canvas.SetStrokeColor(Color).SetLineWidth(1).MoveTo(x, y);
            foreach (var item in data)
            {
                var tmpVal = Accessor(item);
                // Rows with no value are skipped, so the line joins the points on either side of
                // the gap.
                if (tmpVal == null) continue;
                currentVal = tmpVal.Value;
                currentDate = item.Date;
                x = Px(currentVal);
                y = Py(currentDate);
                canvas.LineTo(x, y);
            }
            canvas.Stroke().EndPath();
        }
    }
}
