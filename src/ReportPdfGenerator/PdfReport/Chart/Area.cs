/*
 * Draws one chart column from a set of series. It works out a value range, prints three scale
 * labels just above the rectangle, draws the grid, and then hands every series the same range and
 * the grid's vertical count so that all of them plot against those labels. FindMinMax reads values
 * only from LineSeries members, and it skips the data entirely when both bounds are fixed.
 */
using AlvotoSaubReport.Model;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using System.Globalization;

namespace DrateZa.Chart;

internal class Area
{
	public Grid Grid { get; set; }
	public List<ISeries> Series { get; set; }
	public bool IsMinValueFixed { get; set; }
	public bool IsMaxValueFixed { get; set; }
	public bool IsMaxValueLimited { get; set; }
	public PdfFont FontBase { get; set; }

	/// <summary>
	/// These defaults serve as the bound when the matching IsFixed flag is set. They are also the
	/// fallback when no line series yields a value, and MaxValue is the cap when IsMaxValueLimited
	/// is set.
	/// </summary>
	public double MaxValue { get; set; } = 100;
	public double MinValue { get; set; } = 0;
	public string ScaleFormat { get; set; } = "#0";

	public Area()
	{
		Grid = new Grid();
		Series = new List<ISeries>();
	}

	public void Draw(PdfCanvas canvas, Rectangle rectangle, DateTime begin, TimeSpan step, IEnumerable<DataSaubReport> data)
	{
		// With no data nothing is drawn at all, not even the grid or the scale.
		if (data == null || !data.Any()) return;

		var result = FindMinMax(data);
		var min = result.min;
		var max = result.max;
		// The font size returned by DrawScale is not needed here.
		_ = DrawScale(canvas, rectangle, min, max);

		Grid?.Draw(canvas, rectangle);
		foreach (var item in Series)
		{
			item.StepsCount = Grid.VCount;
			item.MinValue = min;
			item.MaxValue = max;
			item.Draw(canvas, rectangle, begin, step, data);
		}
	}

	(double min, double max) FindMinMax(IEnumerable<DataSaubReport> data)
	{
		if (IsMinValueFixed && IsMaxValueFixed)
		{
			return (MinValue, MaxValue);
		}

		// These sentinels survive only if no line series contributes a value, and the checks below
		// replace them with MinValue or MaxValue.
		double min = double.MaxValue, max = double.MinValue;
		double? Min = double.MaxValue, Max = double.MinValue;

		foreach (var item in Series)
		{
			if (item is not LineSeries lineSeries) continue;
			if (!IsMinValueFixed)
			{
				// Null readings are filtered out first, and the running min keeps the smallest
				// value across all line series.
				Min = data.Where(i => lineSeries.Accessor(i) != null).Min(lineSeries.Accessor);
				if (Min < min) min = (double)Min;
			}
			if (!IsMaxValueFixed)
			{
				Max = data.Where(i => lineSeries.Accessor(i) != null).Max(lineSeries.Accessor);
				if (Max > max) max = (double)Max;
			}
		}
		if (min == double.MaxValue) min = MinValue;
		if (max == double.MinValue) max = MaxValue;

		// Unfixed bounds go through NiceNumber, with false for the minimum and true for the
		// maximum; fixed bounds keep the configured value.
		min = IsMinValueFixed ? MinValue : Extensions.NiceNumber(min, false);
		max = IsMaxValueFixed ? MaxValue : Extensions.NiceNumber(max, true);

		if (IsMaxValueLimited)
		{
			// For example, a computed max of 130 with MaxValue 100 becomes 100.
			max = max > MaxValue ? MaxValue : max;
		}

		return (min, max);
	}


	float DrawScale(PdfCanvas canvas, Rectangle rectangle, double min, double max)
	{
		float fontSize = 8;
		// This estimates each character as 5.6 units wide at size 8.
		float fontWidth = fontSize * 5.6f / 8;
		float left = rectangle.GetLeft();
		//длина надписи увеличивается в зависимости от возрастания значения справа
		float right = rectangle.GetRight() - fontWidth * max.ToString(ScaleFormat, CultureInfo.InvariantCulture).Length;
		// For example, max 250 with "#0" gives "250", which pulls the right end in by 3 × 5.6 =
		// 16.8 so the last label fits inside the rectangle.
		int steps = 3;
		var offset = (right - left) / (steps - 1);
		var y = rectangle.GetTop() + 2;
		canvas
			.SetFontAndSize(FontBase, fontSize)
			.SetFillColor(Grid.Color);
		for (int i = 0; i < steps; i++)
		{
			// With min 0 and max 100 the labels are 0, 50 and 100, placed at the left, the middle
			// and the shifted right end.
			var value = min + (max - min) * i / (steps - 1);
			var text = value.ToString(ScaleFormat, CultureInfo.InvariantCulture);
			canvas.BeginText().MoveText(left + offset * i, y).ShowText(text).EndText();
		}
		return fontSize;
	}
}
