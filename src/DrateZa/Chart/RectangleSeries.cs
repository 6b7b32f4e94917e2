/*
 * Shades the chart area with full-width horizontal bands, one for each run of consecutive rows
 * that share a mode id, coloured by that mode's ModeParams colour. GetModesList reduces the rows
 * to the start of each run, and Draw then turns each start into a y position on a downward time
 * axis and fills down to the next start at half opacity.
 */
using AlvotoSaubReport.Model;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Extgstate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrateZa.Chart
{
    class RectangleSeries : ISeries
    {
        readonly Dictionary<int, Color> modeParams;
        readonly Func<DataSaubReport, int?> accessor;

        public string Title { get; set; }
        public Color Color { get; set; } = new DeviceRgb(180, 180, 180);
        public int StepsCount { get; set; } = 65;
        public double MaxValue { get; set; } = 100;
        public double MinValue { get; set; } = 0;

        public RectangleSeries(IEnumerable<ModeParams> modeParams, Func<DataSaubReport, int?> accessor)
        {
            // If ids repeat, the colour from the last entry is kept.
            this.modeParams = new Dictionary<int, Color>(modeParams.Count());
            foreach (var item in modeParams)
                this.modeParams[item.Id] = item.Color;
            this.accessor = accessor;
        }


        public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
        {
            if (data == null || !data.Any()) return;
            var list = GetModesList(begin, data);

            float top = rectangle.GetTop();
            float bottom = rectangle.GetBottom();

            DateTime end = begin + step;
            double scaleY = rectangle.GetHeight() / step.TotalSeconds;
            float Py(DateTime val) { var y = top - scaleY * (val - begin).TotalSeconds; return y > top ? top : y < bottom ? bottom : (float)y; }

            canvas.SetExtGState(new PdfExtGState().SetFillOpacity(0.5f));
            for (int i = 0; i < list.Count; i++)
            {
                // A mode with no registered colour leaves its band unpainted; this includes -1,
                // used for rows without a mode, unless -1 was registered.
                Color? color = modeParams.GetValueOrDefault(list[i].id);
                if (color == null) continue;
                float py1 = Py(list[i].date);
                // Each band ends where the next run begins, and the last band runs to begin plus
                // step; py2 lies below py1, so the negative height makes the rectangle extend
                // downward.
                float py2 = i != list.Count - 1 ? Py(list[i + 1].date) : Py(end);
                canvas.SetFillColor(color)
                    .Rectangle(rectangle.GetX(), py1, rectangle.GetWidth(), py2 - py1)
                    .Fill().EndPath();
            }
            // Puts full opacity back, so later drawing on the same canvas is not translucent.
            canvas.SetExtGState(new PdfExtGState().SetFillOpacity(1f));
        }

        List<ModeRect> GetModesList(DateTime begin, IEnumerable<DataSaubReport> data)
        {
            var ret = new List<ModeRect>(4);
            // The first run is dated at begin rather than at the first row. Example: with begin at
            // 10:00 and rows at 10:05 mode 1, 10:20 mode 1 and 10:30 mode 2, the runs are (1,
            // 10:00) and (2, 10:30).
            ModeRect t = new ModeRect { id = accessor(data.First()) ?? -1, date = begin };
            ret.Add(t);

            foreach (var item in data)
            {
                if (t.id != (accessor(item) ?? -1))
                {
                    t = new ModeRect { id = accessor(item) ?? -1, date = item.Date };
                    ret.Add(t);
                }
            }

            return ret;
        }

        struct ModeRect
        {
            public int id;
            public DateTime date;
        }


    }
}
