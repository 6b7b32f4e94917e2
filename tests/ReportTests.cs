/*
 * Exercises ReprotGeneratorPdf end to end: each test builds a TestDataSource, lets Make configure
 * a generator and write a PDF, then reopens the file with PdfPig and checks its text, page count,
 * bookmarks, images and drawn paths. Page counts from GetPagesCount are taken before writing and
 * compared with the written file, so the count and the layout must agree. Times are checked in the
 * well's local time, three hours ahead of the UTC records.
 */
using System.Text.RegularExpressions;
using AlvotoSaubReport.FileMaker;
using AlvotoSaubReport.Model;
using DrateZa;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Outline;
using Xunit;

namespace Tests;

public class ReportTests
{
	/// <summary>
	/// The period runs from the source's LocalStart to LocalStop in one-minute steps; setup may
	/// change any of it, and the page count is read after setup and before Make. Each call writes
	/// into its own Guid-named folder, so tests share no files; the caller disposes the returned
	/// document.
	/// </summary>
	static PdfDocument Make(TestDataSource source, Action<ReprotGeneratorPdf> setup, out int pagesCount)
	{
		var generator = new ReprotGeneratorPdf(source) { Begin = source.LocalStart, End = source.LocalStop, Step = TimeSpan.FromMinutes(1) };
		setup(generator);
		pagesCount = generator.GetPagesCount();
		var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "report.pdf");
		generator.Make(fileName);
		return PdfDocument.Open(fileName);
	}

	/// <summary>
	/// A file without an outline gives an empty list, so Single and DoesNotContain check titles
	/// instead of failing on a missing outline.
	/// </summary>
	static IReadOnlyList<BookmarkNode> Bookmarks(PdfDocument pdf) => pdf.TryGetBookmarks(out var bookmarks, false) ? bookmarks.Roots : new List<BookmarkNode>();

	static TestDataSource WithMessages(int count)
	{
		var source = new TestDataSource();
		// Message i sits 10·i minutes after Start; even ones carry a user and odd ones none, so
		// rows of both kinds get printed.
		for (int i = 0; i < count; i++)
			source.Messages.Add(new MessageReport { Date = source.Start.AddMinutes(10 * i), Text = $"Сообщение {i + 1}", User = i % 2 == 0 ? "Петров" : null });
		return source;
	}

	[Fact]
	public void Make_WritesTitlePageAndAsManyPagesAsCounted()
	{
		using var pdf = Make(WithMessages(5), g => { g.WithCharts = true; g.WithEvents = true; }, out int pagesCount);

		Assert.Equal(pagesCount, pdf.NumberOfPages);
		var title = pdf.GetPage(1).Text;
		Assert.Contains("ВРЕМЕННАЯ ДИАГРАММА", title);
		Assert.Contains("ЖУРНАЛ СОБЫТИЙ", title);
		Assert.Contains("Заказчик: ООО Заказчик", title);
		Assert.Contains("Скважина: 101", title);
		Assert.Contains("период: 01.03.2026 19:30 - 01.03.2026 22:30", title);
		// The top-level bookmarks must come in this order, the first pointing at page 1.
		Assert.Equal(["Титульный лист", "Сообщения", "Графики"], Bookmarks(pdf).Select(b => b.Title));
		Assert.Equal(1, ((DocumentBookmarkNode)Bookmarks(pdf)[0]).PageNumber);
	}

	[Fact]
	public void Make_PutsTheLogoStandingBesideTheAssemblyOnTheTitlePage()
	{
		// The file is written beside the assembly under the logo's name and removed in finally, so
		// it doesn't outlive this test.
		var logo = Path.Combine(AppContext.BaseDirectory, "logo_720x404.png");
		File.WriteAllBytes(logo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR4nGP4zwAE/wEHAAH/4iOeWQAAAABJRU5ErkJggg=="));
		try
		{
			using var pdf = Make(new TestDataSource(), g => g.WithEvents = true, out _);
			Assert.Single(pdf.GetPage(1).GetImages());
		}
		finally
		{
			File.Delete(logo);
		}
	}

	[Fact]
	public void Make_ReportsRisingProgressUpToTheEnd()
	{
		var events = new List<(string? operation, float progress, int page, int total)>();
		// Forty messages ten minutes apart run past the three-hour end; Begin below is set to the
		// same local start that the default source gives.
		var generator = new ReprotGeneratorPdf(WithMessages(40)) { WithCharts = true, WithEvents = true, Step = TimeSpan.FromMinutes(1) };
		generator.Begin = new DateTime(2026, 3, 1, 19, 30, 0);
		generator.End = generator.Begin.AddHours(3);
		generator.OnProgress += (_, e) => events.Add((e.Operation, e.Progress, e.CurrentPage, e.TotalPages));

		generator.Make(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf"));

		Assert.Equal(("Запуск формирования", 0f), (events[0].operation, events[0].progress));
		Assert.Equal(("Отчет успешно сформирован", 100f), (events[^1].operation, events[^1].progress));
		// Progress never falls between consecutive events, and some event in the middle of the
		// range already reports a page past the first.
		Assert.All(events.Zip(events.Skip(1)), pair => Assert.True(pair.Second.progress >= pair.First.progress));
		Assert.Contains(events, e => e.progress > 5 && e.progress < 95 && e.page > 1);
		Assert.Equal(events[^1].total, events[^1].page);
	}

	[Fact]
	public void GetReportDefaultFileName_ReplacesCharactersNotAllowedInFileNames()
	{
		var generator = new ReprotGeneratorPdf(new TestDataSource { Well = "12/3" });

		// The slash in the well name becomes an underscore; deposit and cluster come from
		// GetWellInfo and the date is today's in dd.MM.yy.
		Assert.Equal($"saub_report_Южное_7_12_3_{DateTime.Now:dd.MM.yy}.pdf", generator.GetReportDefaultFileName());
	}

	[Fact]
	public void Events_TwentySevenToAPageInLocalTimeWithDayBookmarks()
	{
		var source = WithMessages(30);
		// Thirty messages span 290 minutes, 19:30 to 00:20 local, inside a five-hour period. The
		// first events page holds 27 of them, ending with the 27th at 23:50; the three past
		// midnight fill the next page and carry the second day's bookmark.
		source.Length = TimeSpan.FromHours(5);
		using var pdf = Make(source, g => g.WithEvents = true, out _);

		var first = pdf.GetPage(2).Text;
		Assert.Contains("Раздел \"События\"  c 01.03.26 19:30 по 01.03.26 23:50", first);
		Assert.Equal(27, Regex.Matches(first, @"\d\d:\d\d:\d\d").Count);
		Assert.Contains("19:30:00Сообщение 1Петров", first);
		// 16:30:00 is the first message's UTC time, which must not be printed.
		Assert.DoesNotContain("16:30:00", first);
		Assert.Equal(3, Regex.Matches(pdf.GetPage(3).Text, @"\d\d:\d\d:\d\d").Count);
		var days = Bookmarks(pdf).Single(b => b.Title == "Сообщения").Children.Cast<DocumentBookmarkNode>();
		Assert.Equal([("01.03.2026", 2), ("02.03.2026", 3)], days.Select(d => (d.Title, d.PageNumber)));
	}

	[Fact]
	public void Events_NoMessagesInThePeriodGiveNoPages()
	{
		using var pdf = Make(new TestDataSource(), g => g.WithEvents = true, out int pagesCount);

		// With no messages in the period and no charts, only the title page remains.
		Assert.Equal(1, pagesCount);
		Assert.DoesNotContain(pdf.GetPages(), p => p.Text.Contains("Раздел"));
		Assert.DoesNotContain(Bookmarks(pdf), b => b.Title == "Сообщения");
	}

	[Fact]
	public void Charts_OnePagePerSpanWithHeaderLegendAndDayBookmark()
	{
		using var pdf = Make(new TestDataSource(), g => g.WithCharts = true, out _);

		// the title, the depth overview, then three hours in spans of 64 minutes
		Assert.Equal(5, pdf.NumberOfPages);
		// 180 minutes in 64-minute spans gives spans starting 19:30, 20:34 and 21:38; the last
		// span keeps its full length past the data's 22:30 end.
		Assert.Contains("Раздел \"графики\"  c 01.03.26 19:30 по 01.03.26 20:34", pdf.GetPage(3).Text);
		Assert.Contains("c 01.03.26 21:38 по 01.03.26 22:42", pdf.GetPage(5).Text);
		Assert.All(new[] { "Ручной", "Блокировка", "Момент на роторе", "Расход БН 3", "Давление в прораб" }, title => Assert.Contains(title, pdf.GetPage(4).Text));
		var charts = (DocumentBookmarkNode)Bookmarks(pdf).Single(b => b.Title == "Графики");
		Assert.Equal(3, charts.PageNumber);
		// Only one day bookmark, as all three spans fall on the first day.
		Assert.Equal([("01.03.2026", 3)], charts.Children.Cast<DocumentBookmarkNode>().Select(d => (d.Title, d.PageNumber)));
	}

	[Fact]
	public void Charts_FeedRegulatorStripFollowsItsOwnChanges()
	{
		var source = new TestDataSource { Length = TimeSpan.FromHours(1) };
		// Regulator 1 for the first half hour and 3 after it, so the strip should change colour
		// once.
		source.FeedRegulator = date => date < source.Start.AddMinutes(30) ? 1 : 3;
		using var pdf = Make(source, g => g.WithCharts = true, out _);

		// the strip is 20 pt wide and ends 20 pt before the page's right edge
		var colours = pdf.GetPage(3).Paths.Where(p => p.IsFilled && Math.Abs(p.GetBoundingRectangle()!.Value.Left - 555) < 1)
			.Select(p => p.FillColor!.ToRGBValues()).Distinct();
		// A4 is 595 pt wide, so a 20 pt strip ending 20 pt from the edge starts at 555; the filled
		// paths there must be green first, then red, and nothing else.
		Assert.Equal([(0d, 1d, 0d), (1d, 0d, 0d)], colours);
	}

	[Fact]
	public void Charts_RowsWithoutBitDepthLeaveItsCellEmpty()
	{
		var source = new TestDataSource { Length = TimeSpan.FromHours(1) };
		// Bit depth is 990 for the first half hour and missing after it.
		source.BitDepth = date => date < source.Start.AddMinutes(30) ? 990 : null;
		using var pdf = Make(source, g => g.WithCharts = true, out _);

		// each row of the table reads time, bit depth, well depth
		Assert.Contains("19:589901029", pdf.GetPage(3).Text);
		// With the bit depth cell empty, the time runs straight into the well depth.
		Assert.Contains("19:591030", pdf.GetPage(3).Text);
	}

	[Fact]
	public void NiceNumber_RoundsToATwentiethOfTheNextPowerOfTen()
	{
		// 1644 rounds down to 1500 and, with the second argument set, up to 2000; the sign is kept
		// and zero stays zero.
		Assert.Equal(1500, Extensions.NiceNumber(1644));
		Assert.Equal(2000, Extensions.NiceNumber(1644, true));
		Assert.Equal(-1500, Extensions.NiceNumber(-1644));
		Assert.Equal(0.375, Extensions.NiceNumber(0.372, true), 9);
		Assert.Equal(0, Extensions.NiceNumber(0, true));
	}

	[Fact]
	public void DepthOverview_FollowsTheTitlePageAndRunsDownTheWholePage()
	{
		using var pdf = Make(new TestDataSource(), g => g.WithCharts = true, out int pagesCount);

		Assert.Equal(pagesCount, pdf.NumberOfPages);
		// The depth curve is the only black stroked path on the overview page; its line end points
		// give heights in PDF units, which grow upwards.
		var depth = pdf.GetPage(2).Paths.Single(p => p.IsStroked && p.StrokeColor!.ToRGBValues() == (0, 0, 0));
		var heights = depth.SelectMany(s => s.Commands).OfType<PdfSubpath.Line>().Select(l => l.To.Y).ToList();
		// time runs down the page: the middle of the data stands in the middle of the page
		Assert.InRange(heights[heights.Count / 2], 300, 540);
		// The lowest point stands near the bottom margin, so the curve reaches down the whole
		// page.
		Assert.InRange(heights.Min(), 19, 30);
	}

	[Fact]
	public void DepthOverview_DrawsRecordsThatStandOffWholeMinutes()
	{
		// 6300 records make the ratio 4, and so do the first chart page's 4096; each record stands 30 s past a whole minute
		var source = new TestDataSource { Start = new(2026, 3, 1, 16, 30, 30, DateTimeKind.Utc), Length = TimeSpan.FromHours(105) };
		using var pdf = Make(source, g => { g.WithCharts = true; g.Step = TimeSpan.FromMinutes(64); }, out int pagesCount);

		Assert.Contains(pdf.GetPage(2).Paths, p => p.IsStroked && p.StrokeColor!.ToRGBValues() == (0, 0, 0));
		// The page count must still match although no record falls on a whole minute.
		Assert.Equal(pagesCount, pdf.NumberOfPages);
	}

	[Fact]
	public void DepthOverview_StaysEmptyWithoutData()
	{
		// With zero length there are no records, yet the overview page still follows the title
		// page.
		using var pdf = Make(new TestDataSource { Length = TimeSpan.Zero }, g => g.WithCharts = true, out int pagesCount);

		Assert.Equal(2, pagesCount);
		Assert.DoesNotContain(pdf.GetPage(2).Paths, p => p.IsStroked && p.StrokeColor!.ToRGBValues() == (0, 0, 0));
	}
}
