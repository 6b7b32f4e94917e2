// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf.Extgstate;
using PdfContentByte = iTextSharp.text.pdf.PdfContentByte;

namespace iText.Kernel.Pdf.Canvas;

public class PdfCanvas
{
	readonly PdfDocument document;
	internal readonly PdfContentByte Content;

	/// <summary>
	/// Drawing goes to the writer's DirectContent, the page iTextSharp is currently on, whatever
	/// page is passed; iText 7 draws on the given page.
	/// </summary>
	public PdfCanvas(PdfPage page)
	{
		document = page.Document;
		Content = document.Writer.DirectContent;
	}

	public PdfDocument GetDocument() => document;

	public PdfCanvas SetFontAndSize(PdfFont font, float size) { Content.SetFontAndSize(font.BaseFont, size); return this; }
	public PdfCanvas SetFillColor(Color color) { Content.SetColorFill(color.Value); return this; }
	public PdfCanvas SetStrokeColor(Color color) { Content.SetColorStroke(color.Value); return this; }
	public PdfCanvas SetLineWidth(float lineWidth) { Content.SetLineWidth(lineWidth); return this; }
	public PdfCanvas SetExtGState(PdfExtGState extGState) { Content.SetGState(extGState.State); return this; }
	public PdfCanvas MoveTo(double x, double y) { Content.MoveTo((float)x, (float)y); return this; }
	public PdfCanvas LineTo(double x, double y) { Content.LineTo((float)x, (float)y); return this; }
	public PdfCanvas Rectangle(double x, double y, double width, double height) { Content.Rectangle((float)x, (float)y, (float)width, (float)height); return this; }
	public PdfCanvas Stroke() { Content.Stroke(); return this; }
	public PdfCanvas Fill() { Content.Fill(); return this; }
	public PdfCanvas FillStroke() { Content.FillStroke(); return this; }
	public PdfCanvas EndPath() { Content.NewPath(); return this; }
	public PdfCanvas BeginText() { Content.BeginText(); return this; }
	public PdfCanvas MoveText(double x, double y) { Content.MoveText((float)x, (float)y); return this; }
	public PdfCanvas ShowText(string text) { Content.ShowText(text); return this; }
	public PdfCanvas EndText() { Content.EndText(); return this; }
}
