/*
 * Strokes a grid inside a rectangle in Color at line width 0.1. It draws HCount + 1 vertical lines
 * evenly across the width and VCount + 1 horizontal lines from the top down, so counts of 1 give
 * only the outline.
 */
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;

namespace DrateZa.Chart;
internal class Grid
{
	public int VCount { get; set; }
	public int HCount { get; set; }
	public Color Color { get; set; }
	public void Draw(PdfCanvas canvas, Rectangle rectangle)
	{
		var left = rectangle.GetX();
		var right = rectangle.GetX() + rectangle.GetWidth();
		var bottom = rectangle.GetY();
		var top = rectangle.GetY() + rectangle.GetHeight();

		var wStep = (rectangle.GetWidth()) / (HCount);
		var hStep = rectangle.GetHeight() / (VCount);
		canvas.SetStrokeColor(Color).SetLineWidth(0.1f);
		float x = 0;
		// x is updated after i++, so pass i draws at i × wStep, and the last pass lands on the
		// right edge.
		for (int i = 0; i <= HCount; i++, x = i * wStep)
			canvas.MoveTo(left + x, bottom).LineTo(left + x, top);
		canvas.Stroke().EndPath();
		x = 0;
		for (int i = 0; i <= VCount; i++, x = i * hStep)
			canvas.MoveTo(left, top - x).LineTo(right, top - x);
		canvas.Stroke().EndPath();
	}
}
