/*
 * Draws one page showing well depth over the entire stored data range. It loads every item ordered
 * by date and thins them to roughly 2048 points by time. It then plots depth through a single Area
 * with a black line series inside a 20-point margin on the document's last page.
 */
using AlvotoSaubReport.Model;
using DrateZa.Chart;

using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace DrateZa;

internal class DayDepthCreator : PagesCreatorBase
{
    private readonly IReportDataSource dataSource;
    public PdfFont FontBase { get; set; } = null!;

    public DayDepthCreator(IReportDataSource dataSource)
    {
        this.dataSource = dataSource;
    }



    public override void AddPages(Document document)
    {
        // MinValue and MaxValue request all data; the same locals are reused afterwards for the
        // actual first and last dates.
        DateTime Begin = DateTime.MinValue;
        DateTime End = DateTime.MaxValue;
        // This is a deferred query, so Count, First, Last and the filter below each enumerate it
        // again.
        var itemsInPeriod = from i in dataSource.GetDataSaubItems(Begin, End)
                            orderby i.Date
                            select i;

        var itemsCount = itemsInPeriod.Count();
        if (itemsCount == 0) return;
        // For example, 5000 items give ceil(5000 / 2048) = 3, so only records whose whole seconds
        // since the first date are a multiple of 3 are kept.
        int ratio = (int)Math.Ceiling(1.0 * itemsCount / 2048);

        Begin = itemsInPeriod.First().Date;
        End = itemsInPeriod.Last().Date;

        var sparseItems = (from d in itemsInPeriod
                           where (long)(d.Date - Begin).TotalSeconds % ratio == 0
                           select d).ToList();

        Grid grid = new()
        {
            Color = new DeviceRgb(0x40, 0x40, 0x40),
            HCount = 7,
            VCount = 20
        };

        PdfPage lastPage = document.GetPdfDocument().GetLastPage();
        PdfCanvas canvas = new(lastPage);
        Rectangle size = lastPage.GetPageSize();
        // Insets the chart by 20 points on every side of the page.
        Rectangle chartRect = new(size.GetX() + 20, size.GetY() + 20, size.GetWidth() - 20 - 20, size.GetHeight() - 20 - 20);

        // The vertical range is the min and max depth among the kept items; if every depth is
        // null, both fall back to 0.
        Area area = new()
        {
            Grid = grid,
            MaxValue = sparseItems.Max(i => i.WellDepth) ?? 0,
            MinValue = sparseItems.Min(i => i.WellDepth) ?? 0,
            FontBase = FontBase,
            Series = new()
                {
                    new LineSeries
                    {
                        StepsCount = grid.VCount,
                        Accessor = i => i.WellDepth,
                        Color = new DeviceRgb(0, 0, 0)
                    }
                }
        };

        area.Draw(canvas, chartRect, Begin, End - Begin, sparseItems);
    }

    /// <summary>
    /// Always one page, matching the single chart drawn by AddPages.
    /// </summary>
    public override int GetPagesCount()
    {
        return 1;
    }
}
