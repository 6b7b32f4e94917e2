/*
 * Contract shared by the chart series: Draw renders report rows for the period from begin to begin
 * plus step inside a PDF canvas rectangle, and the properties hold colour, title and scale.
 */
using AlvotoSaubReport.Model;
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System;
using System.Collections.Generic;

namespace DrateZa.Chart
{
    public interface ISeries
    {
        void Draw(PdfCanvas canvas,
            Rectangle rectangle,
            DateTime begin,
            TimeSpan step,
            IEnumerable<DataSaubReport> data);
        Color Color { get; set; }
        int StepsCount { get; set; }
        double MaxValue { get; set; }
        double MinValue { get; set; }
        string Title { get; set; }
    }
}
