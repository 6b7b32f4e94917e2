/*
 * Renders the chart section of a PDF report by cutting the span from Begin to End into equal
 * intervals of Step times TimeStepsPerPage. A single Chart draws each interval onto the document's
 * current last page. The constructor configures that chart once: four plotted areas, header modes
 * and feed regulator modes (each an id with a label and an RGB colour), a grid and a depth table.
 * It also runs the data source analysis, whose date bounds GetPagesCount uses. AddPages then walks
 * the intervals, adding a header, a page-number footer, a bookmark for each new day and a page
 * break between intervals.
 */
using AlvotoSaubReport.Model;
using DrateZa.Chart;

using iText.IO.Font.Constants;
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
internal class ChartPagesCreator : PagesCreatorBase
{
    /// <summary>
    /// Built once in the constructor and reused for every page; only the start time passed to Draw
    /// changes between intervals.
    /// </summary>
    private readonly Chart.Chart chart;
    private readonly IReportDataSource dataSource;
    private readonly AnalyzeResult analyzeResult;
    /// <summary>
    /// Backing value for Step; its default of zero is replaced by the getter's one-second floor.
    /// </summary>
    private TimeSpan step;

    public DateTime Begin { get; set; }
    public DateTime End { get; set; }
    /// <summary>
    /// Any value under one second, including zero or a negative span, is raised to one second and
    /// stored, so TimePerPage is never zero or negative.
    /// </summary>
    public TimeSpan Step
    {
        get
        {
            if (step.TotalSeconds < 1.0)
                step = TimeSpan.FromSeconds(1);
            return step;
        }
        set => step = value;
    }

    /// <summary>
    /// Reads and writes go to the chart, and the setter also copies the font into the chart's table
    /// series so both render with the same font.
    /// </summary>
    public PdfFont? FontBase
    { 
        get => chart.FontBase;
        set
        {
            chart.FontBase = value;
            chart.TableSeries.FontBase = value!;
        }
    }

    /// <summary>
    /// For example, a Step of one minute with the default 64 steps gives pages covering 64 minutes
    /// each.
    /// </summary>
    private TimeSpan TimePerPage { get => Step * TimeStepsPerPage; }
    public int TimeStepsPerPage { get; set; } = 64;

    /// <summary>
    /// The chart is created before MakeAreas runs, because the areas read FontBase, which goes
    /// through the chart.
    /// </summary>
    public ChartPagesCreator(IReportDataSource dataSource) : base()
    {
        chart = new(dataSource);
        chart.Areas = MakeAreas();
        // Mode ids 7 to 9 have no entry here.
        chart.HeaderModes = new()
        {
            new(0, "Ручной", 240, 240, 240),
            new(1, "Ротор", 255, 245, 203),
            new(2, "Проработка", 229, 255, 255),
            new(3, "Слайд", 187, 225, 187),
            new(4, "Спуск СПО", 188, 191, 224),
            new(5, "Подъем СПО", 214, 188, 224),
            new(6, "Подъем с проработкой", 234, 200, 159),
            new(10, "Блокировка", 251, 178, 177)
        };
        // These entries have empty labels, so only their colours tell them apart.
        chart.FeedRegulatorModes = new()
        {
            new(1, "", 0, 255, 0),
            new(2, "", 0, 0, 255),
            new(3, "", 255, 0, 0),
            new(4, "", 255, 255, 0),
            new(5, "", 255, 128, 0)
        };
        chart.Grid = new()
        {
            Color = new DeviceRgb(0xb4, 0xb4, 0xb4),
            HCount = 6,
            VCount = 65
        };
        // The table uses the grid's colour and its VCount as its step count.
        chart.TableSeries = new()
        {
            Color = chart.Grid.Color,
            FontBase = FontBase!,
            StepsCount = chart.Grid.VCount,
            WellDepthAccessor = a => (float?)a.WellDepth,
            BitDepthAccessor = a => (float?)a.BitDepth,
        };
        HeaderPrefix = "Раздел \"графики\"";
        this.dataSource = dataSource;
        // Runs the analysis once here; GetPagesCount reuses the stored result on every call.
        analyzeResult = dataSource.Analyze();
    }

    /// <summary>
    /// Clamps Begin and End to the analysed data range before dividing, so hours with no data
    /// beyond either end add no pages.
    /// </summary>
    public override int GetPagesCount()
    {
        DateTime b = Begin < analyzeResult.MinDate ? analyzeResult.MinDate : Begin;
        DateTime e = End > analyzeResult.MaxDate ? analyzeResult.MaxDate : End;
        TimeSpan span = e - b;
        // For example, a clamped span of 120 minutes with 64-minute pages gives 1.875, which
        // rounds up to 2 pages.
        return (int)Math.Ceiling(span / TimePerPage);
    }

    /// <summary>
    /// Every bookmark, header and footer targets the document's last page, so the caller must
    /// already have a page for this section to start on.
    /// </summary>
    public override void AddPages(Document document)
    {
        PdfOutline outLine = MakeBookmarkOnCurrentPage($"Графики", document, document.GetPdfDocument().GetOutlines(false));
        // Starting one day before Begin makes the first drawn interval always differ in day and
        // get a date bookmark.
        DateTime lastDate = Begin.AddDays(-1);

        for (DateTime curDate = Begin; curDate < End; curDate += TimePerPage)
        {
            DateTime pageEndDate = curDate + TimePerPage;
            PdfPage lastPage = document.GetPdfDocument().GetLastPage();
            PdfCanvas canvas = new(lastPage);
            // When Draw returns false, this interval adds no bookmark, header, footer or page
            // break, and the next interval is drawn on the same last page.
            if (!chart.Draw(canvas, curDate, TimePerPage))
                continue;

            // Compares only the day of the month; a bookmark is added under the section bookmark
            // whenever that day changes between drawn intervals.
            if (lastDate.Day != curDate.Day)
            {
                lastDate = curDate;
                MakeBookmarkOnCurrentPage($"{curDate:dd.MM.yyyy}", document, outLine);
            }

            AddHeader(document, $" c {curDate:dd.MM.yy HH:mm} по {pageEndDate:dd.MM.yy HH:mm}");
            AddFooter(document, $"{document.GetPdfDocument().GetNumberOfPages()}", TextAlignment.RIGHT);
            // A break is added only while another interval remains, so no blank page follows the
            // final chart.
            if (curDate + TimePerPage < End)
                document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
        }
    }

    /// <summary>
    /// Builds four areas in a fixed order, each with a minimum fixed at zero. The second area's
    /// maximum is limited to 240.
    /// </summary>
    private List<Area> MakeAreas()
    {
        // One Grid instance is shared by all four areas. It is separate from chart.Grid even
        // though both use the same settings.
        Grid grid = new()
        {
            Color = new DeviceRgb(0xb4, 0xb4, 0xb4),
            HCount = 6,
            VCount = 65
        };

        return new List<Area>
        {
            new()
            {
                // FontBase here reads whatever font the chart holds at construction time.
                Grid = grid,
                IsMinValueFixed = true,
                MinValue = 0,
                FontBase = FontBase,
                Series = new()
                {
                    new LineSeries
                    {
                        // Each series gets its value from a data record through an accessor
                        // lambda. The series are drawn with the given colour and title.
                        Accessor = a => a.RotorTorque,
                        Color = new DeviceRgb(2, 73, 160),
                        Title = "Момент на роторе"
                    },
                                        new LineSeries
                    {
                        Accessor = a => a.BlockPosition,
                        Color = new DeviceRgb(0, 0, 0),
                        Title = "Высота таль-блока"
                                        }
                },
            },
            new()
                        {

                Grid = grid,
                IsMinValueFixed = true,
                MinValue = 0,
                MaxValue = 240,
                IsMaxValueLimited = true,
                FontBase = FontBase,
                Series = new()
                        {
                    new LineSeries
                                {
                        Accessor = a => a.BlockSpeed,
                                    Color = new DeviceRgb(0, 178f / 255, 0),
                        Title = "Скорость бурения"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.Pump0Flow,
                                    Color = new DeviceRgb(96, 104, 209),
                        Title = "Расход БН 1"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.Pump1Flow,
                                    Color = new DeviceRgb(91, 95, 146),
                        Title = "Расход БН 2"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.Pump2Flow,
                                    Color = new DeviceRgb(77, 78, 92),
                        Title = "Расход БН 3"
                                }
                        },
            },
            new()
                        {
                Grid = grid,
                IsMinValueFixed = true,
                MinValue = 0,
                FontBase = FontBase,
                Series = new()
                        {
                    new LineSeries
                                {
                        Accessor = a => a.HookWeight,
                        Color = new DeviceRgb(0, 255, 255),
                        Title = "Вес на крюке"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.AxialLoad,
                        Color = new DeviceRgb(0, 0, 255),
                        Title = "Осевая нагрузка"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.Flow,
                                    Color = new DeviceRgb(255, 0, 255),
                        Title = "Расход"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.RotorSpeed,
                        Color = new DeviceRgb(255, 0, 0),
                        Title = "Обороты ротора"
                                }
                        },
            },
            new()
                        {
                Grid = grid,
                IsMinValueFixed = true,
                MinValue = 0,
                FontBase = FontBase,
                Series = new()
                        {
                    new LineSeries
                                {
                        Accessor = a => a.Pressure,
                                    Color = new DeviceRgb(178f / 255, 0, 0),
                        Title = "Рабочее давление"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.PressureSp,
                        Color = new DeviceRgb(208f / 255, 108f / 255, 0),
                        Title = "Заданное давление"
                                },
                    new LineSeries
                                {
                        Accessor = a => a.PressureSpDevelop,
                        Color = new DeviceRgb(255, 255, 0),
                        Title = "Давление в прораб"
                                }
                        },
            },
        };
    }
}
