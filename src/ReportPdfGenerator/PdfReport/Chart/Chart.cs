/*
 * Lays out a whole chart page for one time window. It fetches a thinned slice of data and returns
 * false without drawing if none comes back. Otherwise it draws the legend header and splits the
 * remaining height into a 70-wide depth table on the left, a mode band spanning the areas, a
 * narrow feed-regulator strip on the right, and equal-width Areas between them. Draw sets drawArea
 * from the page size before calling DrawHeader, which reads it.
 */
using AlvotoSaubReport.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using Color = iText.Kernel.Colors.Color;
using Rectangle = iText.Kernel.Geom.Rectangle;

namespace DrateZa.Chart;
internal class Chart
{
	readonly Color colorHeaderText;
	readonly Color colorHeaderRectStroke;
	Rectangle drawArea;
	private readonly IReportDataSource dataSource;
	private readonly WellInfoReport info;

	public TableSeries TableSeries { get; set; }
	public Grid Grid { get; set; }
	public List<ModeParams> HeaderModes { get; set; }
	public List<ModeParams> FeedRegulatorModes { get; set; }
	public float MarginLeft { get; set; } = 20;
	public float MarginRight { get; set; } = 20;
	public float MarginTop { get; set; } = 35;
	public float MarginBottom { get; set; } = 30;
	public float FeedRegulatorWidth { get; set; } = 20;
	public PdfFont FontBase { get; set; }

	public List<Area> Areas { get; set; }
	public Chart(IReportDataSource dataSource)
	{
		// Each Area is given this font just before it draws.
		FontBase = PdfFontFactory.CreateFont(iText.IO.Font.Constants.StandardFonts.HELVETICA, "CP1251", PdfFontFactory.EmbeddingStrategy.PREFER_EMBEDDED);
		this.dataSource = dataSource;
		info = dataSource.GetWellInfo();
		colorHeaderText = new DeviceRgb(64, 64, 64);
		colorHeaderRectStroke = new DeviceRgb(180, 180, 180);

	}

	public bool Draw(PdfCanvas canvas, DateTime begin, TimeSpan step)
	{
		var data = GetSparseData(begin, step);
		if (data == null || !data.Any()) return false;
		drawArea = canvas.GetDocument().GetDefaultPageSize();
		float spacing = 10;
		var headerHeight = DrawHeader(canvas);
		// DrawHeader always returns 65 (five rows of 13). On the A4 page set by the generator this
		// gives 842 − 65 − 30 − 35 − 20 = 692.
		var height = drawArea.GetHeight() - headerHeight - MarginBottom - MarginTop - spacing * 2;

		var rectDepth = new Rectangle(drawArea.GetX() + MarginLeft, drawArea.GetY() + MarginBottom, 70, height);
		TableSeries?.Draw(canvas, rectDepth, begin, step, data);

		// For example, on an A4 page 595 wide with three areas: (595 − 20 − 20 − 20 − 70 − 20) / 3
		// ≈ 148.3.
		var width = (drawArea.GetWidth() - FeedRegulatorWidth - MarginLeft - MarginRight - rectDepth.GetWidth() - spacing * (Areas.Count - 1)) / Areas.Count;
		var bottom = drawArea.GetBottom() + MarginBottom;
		// The mode rectangles span all areas and the gaps between them. They are drawn before the
		// areas, so the area grids and lines end up on top.
		Rectangle rectModes = new Rectangle(drawArea.GetLeft() + rectDepth.GetWidth() + MarginLeft, bottom, drawArea.GetWidth() - rectDepth.GetWidth() - MarginLeft - MarginRight - FeedRegulatorWidth, height);
		if (HeaderModes?.Any() == true)
		{
			RectangleSeries modeSeries = new RectangleSeries(HeaderModes, a => a.Mode);
			modeSeries.Draw(canvas, rectModes, begin, step, data);
		}
		var rectFeedRegulator = new Rectangle(rectModes.GetRight(), bottom, FeedRegulatorWidth, height);
		// With one cell in each direction this grid is just the strip's outline.
		var gridFeedRegulator = new Grid() { Color = new DeviceRgb(180, 180, 180), HCount = 1, VCount = 1 };
		gridFeedRegulator.Draw(canvas, rectFeedRegulator);
		if (FeedRegulatorModes?.Any() == true)
		{
			RectangleSeries feedRegulatorSeries = new RectangleSeries(FeedRegulatorModes, a => a.IdFeedRegulator);
			feedRegulatorSeries.Draw(canvas, rectFeedRegulator, begin, step, data);
		}
		for (int i = 0; i < Areas.Count; i++)
		{
			// For example, area 1 starts at left + 20 + 70 + (148.3 + 10).
			var rectArea = new Rectangle(drawArea.GetLeft() + MarginLeft + rectDepth.GetWidth() + (width + spacing) * i, bottom, width, height);
			Areas[i].FontBase = FontBase;
			Areas[i].Draw(canvas, rectArea, begin, step, data);
		}

		return true;
	}

	float DrawHeader(PdfCanvas canvas)
	{
		float legendsSeriesSize = 10;
		float legendsSize = 6.5f;
		float rectSize = 12;
		float legendOffset = 3;
		int fontSize = 8;
		// (6.5 − 8) / 2 = −0.75 sets the text baseline slightly below the swatch.
		float textOffsetY = (legendsSize - fontSize) / 2;
		float top = drawArea.GetTop() - MarginTop - 15;
		float left = drawArea.GetX() + MarginLeft;
		// There is one column for the mode legend plus one column per area.
		var columnWidth = (drawArea.GetWidth() - MarginLeft - MarginRight) / (1 + Areas.Count);
		canvas
			.SetFontAndSize(FontBase, fontSize)
			.SetStrokeColor(colorHeaderRectStroke);
		float legendsY = top;
		DrawHeaderModes(canvas, legendsY, left);
		// Series legends start one row above this line, at top − 52, and stack upward by 13 per
		// series. The mode legend, by contrast, runs downward from top.
		legendsY = top - (legendsSeriesSize + legendOffset) * 5;
		left += 80;
		foreach (var area in Areas)
		{
			float y = legendsY + legendsSeriesSize + legendOffset;
			foreach (var serie in area.Series)
			{
				canvas.SetFillColor(serie.Color)
					.Rectangle(left, y, rectSize, legendsSize)
					.FillStroke()
					.BeginText()
					.MoveText(left + rectSize + legendOffset, y + textOffsetY)
					.SetFillColor(colorHeaderText)
					.ShowText(serie.Title).EndText();
				y += legendsSeriesSize + legendOffset;
			}
			left += columnWidth;
		}
		canvas.EndPath();
		return top - legendsY;
	}

	void DrawHeaderModes(PdfCanvas canvas, float y, float x)
	{
		if (HeaderModes == null || !HeaderModes.Any()) return;

		float legendsSeriesSize = 10;
		float rectSize = 12;
		float legendOffset = 3;
		int fontSize = 8;
		float textOffsetY = (legendsSeriesSize - fontSize) / 2;
		int i = 0;
		int rowsPerColumn = 5;
		foreach (var mode in HeaderModes)
		{
			// Modes fill columns of five rows, each column 80 wide. For example, i = 7 lands in
			// row 2 (y − 26) and column 1 (x + 80).
			var textY = y - (legendsSeriesSize + legendOffset) * (i % rowsPerColumn);
			var textX = x + 80 * (i / rowsPerColumn);
			canvas.SetFillColor(mode.Color)
				.Rectangle(textX, textY, rectSize, legendsSeriesSize)
				.FillStroke()
				.BeginText()
				.MoveText(textX + rectSize + legendOffset, textY + textOffsetY)
				.SetFillColor(colorHeaderText)
				.ShowText(mode.Text).EndText();
			i++;
		}

		canvas.EndPath();
	}

	IEnumerable<DataSaubReport> GetSparseData(DateTime begin, TimeSpan step)
	{
		try
		{
			// Windows shorter than one second are widened to one second.
			if (step.TotalSeconds < 1) step = TimeSpan.FromSeconds(1);

			// The query uses begin converted with the well's offset, and each returned Date is
			// converted back the other way before use.
			begin = begin.FromTimeZoneOffsetHours(info.TimeZoneOffsetTotalHours);
			var data = dataSource.GetDataSaubItems(begin, begin + step).ToList();
			var cnt = data.Count();
			// For example, 3000 records give a ratio of 3, so only records whose whole seconds
			// since the first record are divisible by 3 are kept.
			int ratio = (int)Math.Ceiling(cnt * 1d / 1024);
			if (ratio > 1)
				data = data.Where(d => (long)(d.Date - data[0].Date).TotalSeconds % ratio == 0).ToList();
			var list = data.Select(d =>
			{
				d.Date = d.Date.ToTimeZoneOffsetHours(info.TimeZoneOffsetTotalHours);
				return d;
			}).ToList();
			return list;
		}
		catch (Exception)
		{

		}
		// Any exception during fetching ends up here, and Draw treats the null as "no data".
		return null;
	}
}
