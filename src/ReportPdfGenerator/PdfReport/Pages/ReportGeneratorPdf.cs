/*
 * Builds the report PDF file. Make first computes the expected page count, then opens the file and
 * creates one font and style set that it shares with the page creators. It then adds the title
 * page, the optional message pages, and the optional day-depth and chart pages in that order.
 * Progress goes out through OnProgress: fixed percentages mark each stage, and page-start events
 * map page numbers into the 5–95 range. Begin, End and Step push their values into the creators,
 * so they need to be set before Make.
 */
using AlvotoSaubReport;
using AlvotoSaubReport.Model;
using iText.Kernel.Events;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using DrateZa.Chart;
using Color = iText.Kernel.Colors.Color;
using Document = iText.Layout.Document;
using iText.Kernel.Colors;
using LineSeries = DrateZa.Chart.LineSeries;
using AlvotoSaubReport.FileMaker;
using System.Reflection;
using iText.IO.Image;
using iText.Layout.Borders;

namespace DrateZa;

public class ReprotGeneratorPdf : IReportGenerator
{
	readonly IReportDataSource dataSource;
	readonly WellInfoReport info;
	readonly MessagePagesCreator messagePagesCreator;
	readonly ChartPagesCreator chartPagesCreator;
	readonly DayDepthCreator dayDepthCreator;

	Document document;
	DateTime begin;
	DateTime end;
	DateTime lastPagesCountNotify;

	public DateTime Begin
	{
		get { return begin; }
		// The kind is forced to Unspecified, and the value is copied to both the message and chart
		// creators.
		set { begin = DateTime.SpecifyKind(value, DateTimeKind.Unspecified); messagePagesCreator.Begin = begin; chartPagesCreator.Begin = begin; }
	}
	public DateTime End
	{
		get { return end; }
		set { end = DateTime.SpecifyKind(value, DateTimeKind.Unspecified); messagePagesCreator.End = end; chartPagesCreator.End = end; }
	}
	public TimeSpan Step
	{
		get { return chartPagesCreator.Step; }
		set { chartPagesCreator.Step = value; }
	}

	public bool WithCharts { get; set; }
	public bool WithEvents { get; set; }

	public event EventHandler<ProgressEventArgs>? OnProgress;

	public ProgressEventArgs ProgressEventArgs { get; set; } = new ProgressEventArgs();

	public ReprotGeneratorPdf(IReportDataSource dataSource)
	{
		this.dataSource = dataSource;
		info = dataSource.GetWellInfo();
		// Page capacities are set here: 27 messages per page and 64 time steps per chart page.
		messagePagesCreator = new MessagePagesCreator(dataSource)
		{
			MessagesPerPage = 27,
		};
		chartPagesCreator = new ChartPagesCreator(dataSource)
		{
			TimeStepsPerPage = 64,
		};
		dayDepthCreator = new DayDepthCreator(dataSource);
	}

	public string GetReportDefaultFileName()
	{
		string fileName = $"saub_report_{info.Deposit}_{info.Cluster}_{info.Well}_{DateTime.Now:dd.MM.yy}.pdf";
		var invalids = Path.GetInvalidFileNameChars();
		// Characters that are not allowed in file names (taken from the platform list) become '_'.
		foreach (var item in invalids) fileName = fileName.Replace(item, '_');
		return fileName;
	}

	public void Make(string fileName)
	{

		ProgressEventArgs.Progress = 0;
		ProgressEventArgs.CurrentPage = 0;
		// TotalPages depends on WithCharts and WithEvents, so both flags must be set before Make
		// is called.
		ProgressEventArgs.TotalPages = GetPagesCount();
		OnProgressInvoke("Запуск формирования", 0);

		// The target directory is created only when fileName contains a directory part.
		string? path = Path.GetDirectoryName(fileName);
		if (!string.IsNullOrEmpty(path))
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

		var info = dataSource.GetWellInfo();

		// Registered below for every page start, this handler drives PagesCountUpdated while
		// content is being laid out.
		var progressHandler = new PdfDocumentEventHandler(PagesCountUpdated);
		using PdfDocument pdf = new PdfDocument(new PdfWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write)));
		var style = CreateReportStyle();
		chartPagesCreator.FontBase = style.FontBase;
		dayDepthCreator.FontBase = style.FontBase;
		// The chained assignment gives the chart and message creators the same base style.
		chartPagesCreator.StyleBase = messagePagesCreator.StyleBase = style.StyleBase;

		pdf.AddFont(style.FontBase);
		pdf.SetDefaultPageSize(iText.Kernel.Geom.PageSize.A4);
		pdf.AddEventHandler(PdfDocumentEvent.START_PAGE, progressHandler);

		document = new Document(pdf);
		document.SetFont(style.FontBase);

		OnProgressInvoke("Формируется титульная страница.", 5);
		// The logo is optional: if the file is absent next to the assembly, the title page has no
		// image.
		var logoBytes = GetFileBytes("logo_720x404.png");
		new TitlePageCreator(info)
		{
			StyleBase = style.StyleBase,
			StyleH1 = style.StyleH1,
			Begin = this.Begin,
			End = this.End,
			Logo = (logoBytes != null) ? new Image(ImageDataFactory.Create(logoBytes)) : null,
			WithCharts = WithCharts,
			WithEvents = WithEvents,
		}.AddPages(document);

		if (WithEvents)
		{
			// Passing NaN updates only the message and keeps the last percentage.
			OnProgressInvoke("Формируется страница сообщений.", float.NaN);
			messagePagesCreator.AddPages(document);
		}

		if (WithCharts)
		{
			OnProgressInvoke("Формируется страница графиков.", float.NaN);
			dayDepthCreator.AddPages(document);
			// This puts the chart pages on a fresh page after the day-depth pages.
			document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
			chartPagesCreator.AddPages(document);
		}

		OnProgressInvoke("Сохранение.", 95);
		document.Close();
		OnProgressInvoke("Отчет успешно сформирован", 100);
	}

	static PdfReprtStyle CreateReportStyle()
	{
		string fontName = "Roboto-Light.ttf";
		int fontSize = 9;
		// The font is always embedded. H1 is 6 points larger than the base style: 15 versus 9.
		var font = PdfFontFactory.CreateFont(GetResourceFile(fontName), "CP1251", PdfFontFactory.EmbeddingStrategy.FORCE_EMBEDDED);
		PdfReprtStyle style = new PdfReprtStyle()
		{
			FontBase = font,
			StyleBase = new Style()
			.SetFont(font)
			.SetFontSize(fontSize)
			.SetFontColor(ColorConstants.BLACK),
			StyleH1 = new Style()
			.SetFont(font)
			.SetFontSize(fontSize + 6)
			.SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER)
			.SetFontColor(ColorConstants.BLACK),

		};
		return style;
	}

	void OnProgressInvoke(string? operation = null, float progress = float.NaN)
	{
		if (!string.IsNullOrEmpty(operation))
			ProgressEventArgs.Operation = operation;
		if (float.IsFinite(progress))
			ProgressEventArgs.Progress = progress;
		OnProgress?.Invoke(this, ProgressEventArgs);
	}

	void PagesCountUpdated(int currentPage)
	{
		ProgressEventArgs.CurrentPage = currentPage;
		// For example, 20 total pages at page 10 gives 5 + 45 = 50. The result is clamped to 5–95,
		// leaving room for the fixed start and save steps.
		float percent = 5f + 90f * currentPage / ProgressEventArgs.TotalPages;
		percent = (percent > 5) ? percent : 5;
		percent = (percent < 95) ? percent : 95;
		// A notification is skipped only when it would raise progress by less than 0.51 points and
		// fewer than 500 ms have passed since the last one.
		if (percent - ProgressEventArgs.Progress < 0.51)
			if ((DateTime.Now - lastPagesCountNotify).TotalMilliseconds < 500)
				return;
		ProgressEventArgs.Progress = percent;
		OnProgress?.Invoke(this, ProgressEventArgs);
		lastPagesCountNotify = DateTime.Now;
	}
	public int GetPagesCount()
	{
		// 1 - титульник
		var pages = 1;

		if (WithCharts)
		{
			var chartPages = chartPagesCreator.GetPagesCount();
			// Non-positive counts from the chart and message creators add nothing; the day-depth
			// count is added as returned.
			pages += chartPages > 0 ? chartPages : 0;
			pages += dayDepthCreator.GetPagesCount();
		}

		if (WithEvents)
		{
			var messagesPages = messagePagesCreator.GetPagesCount();
			pages += messagesPages > 0 ? messagesPages : 0;
		}

		return pages;
	}

	public static byte[] GetResourceFile(string resName)
	{
		var assembly = Assembly.GetExecutingAssembly();
		// This first looks in a Resources folder next to the assembly, then for an embedded
		// resource, and throws ArgumentException if neither exists.
		string path = Path.Combine(Path.GetDirectoryName(assembly.Location), "Resources", resName);
		if (File.Exists(path))
			return File.ReadAllBytes(path);
		else
		{
			Stream? stream = assembly.GetManifestResourceStream("DrateZa.Resources." + resName);
			if (stream == null) throw new ArgumentException($"dll doesn't contain \"{resName}\" in embedded resources", nameof(resName));
			byte[] data = new byte[stream.Length];
			stream.Read(data);
			return data;
		}
	}
	static byte[]? GetFileBytes(string resName)
	{
		var assembly = Assembly.GetExecutingAssembly();
		// Unlike GetResourceFile, this looks directly beside the assembly, has no embedded
		// fallback, and returns null when the file is missing.
		string path = Path.Combine(Path.GetDirectoryName(assembly.Location), resName);
		if (File.Exists(path))
			return File.ReadAllBytes(path);
		else
			return null;
	}
}
