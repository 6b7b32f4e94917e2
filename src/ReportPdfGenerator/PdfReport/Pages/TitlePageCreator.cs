/*
 * Writes the single title page. It adds an optional centred logo, a heading chosen from the
 * WithCharts and WithEvents flags, the report period, and a right-aligned borderless table of well
 * details. It then adds a footer with the generation date and a bookmark, and finishes with a page
 * break so the next section starts on a new page.
 */
using AlvotoSaubReport.Model;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using iText.Layout.Borders;

namespace DrateZa;
internal class TitlePageCreator : PagesCreatorBase
{
	readonly WellInfoReport info;
	public bool WithCharts { get; set; }
	public bool WithEvents { get; set; }
	public Style StyleH1 { get; set; }
	public DateTime Begin { get; set; }
	public DateTime End { get; set; }
	public Image Logo { get; set; }
	public TitlePageCreator(WellInfoReport info)
	{
		this.info = info;
	}
	public override void AddPages(Document document)
	{
		if (Logo != null)
		{
			// The height is then fixed at 90, with 60 above and 40 below.
			Logo.Scale(33, 33).SetHeight(90).SetMarginBottom(40).SetMarginTop(60);
			Logo.SetHorizontalAlignment(HorizontalAlignment.CENTER);
			document.Add(Logo);
		}

		var titleText = WithCharts ? "ВРЕМЕННАЯ ДИАГРАММА" : "";
		// Both flags give a two-line heading, only events gives the journal title alone, and
		// neither flag leaves the heading empty.
		titleText += WithEvents ? ((WithCharts) ? "\r\n И ЖУРНАЛ СОБЫТИЙ" : "ЖУРНАЛ СОБЫТИЙ") : "";
		Paragraph h1 = new Paragraph(titleText)
				.AddStyle(StyleH1);
		document.Add(h1);

		Paragraph intervalInfo = new Paragraph($"период: {Begin:dd.MM.yyyy HH:mm} - {End:dd.MM.yyyy HH:mm}")
			.AddStyle(StyleBase).SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER).SetMarginBottom(40);
		document.Add(intervalInfo);

		Table t = new Table(1).UseAllAvailableWidth();
		t.AddCell(Cell("Заказчик: " + info.Customer));
		t.AddCell(Cell("Месторождение: " + info.Deposit));
		t.AddCell(Cell("Куст: " + info.Cluster));
		t.AddCell(Cell("Скважина: " + info.Well));
		t.AddCell(Cell($"Начало бурения: {info.DrillingStartDate}"));
		// The offset is shown as hh:mm; for example, 5 hours appears as "05:00".
		t.AddCell(Cell($"часовой пояс: {info.TimeZoneId} ({TimeSpan.FromHours(info.TimeZoneOffsetTotalHours).ToString("hh\\:mm")})"));
		document.Add(t);

		AddFooter(document, $"Сформирован {DateTime.Now: dd.MM.yyyy}", TextAlignment.CENTER);
		MakeBookmarkOnCurrentPage("Титульный лист", document);
		document.Add(new AreaBreak(iText.Layout.Properties.AreaBreakType.NEXT_PAGE));
	}
	/// <summary>
	/// This matches the single title page that the generator's GetPagesCount counts.
	/// </summary>
	public override int GetPagesCount() => 1;

	Cell Cell(string text) => new Cell().SetBorder(Border.NO_BORDER).Add(
		new Paragraph(text).AddStyle(StyleBase)
		.SetTextAlignment(TextAlignment.RIGHT));
}
