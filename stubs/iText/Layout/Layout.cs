// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Element;
using iText.Layout.Properties;
using ColumnText = iTextSharp.text.pdf.ColumnText;

namespace iText.Layout;

public class Document
{
	readonly PdfDocument pdfDocument;
	/// <summary>
	/// Null until SetFont is called, so a paragraph with no font of its own has none to fall back
	/// on here; iText 7 uses Helvetica by default.
	/// </summary>
	PdfFont font;

	public Document(PdfDocument pdfDoc) => pdfDocument = pdfDoc;

	public PdfDocument GetPdfDocument() => pdfDocument;
	public Document SetFont(PdfFont font) { this.font = font; return this; }
	public Document Add(AbstractElement element) { pdfDocument.Open().Add(element.ToSharp(font)); return this; }
	public Document Add(AreaBreak areaBreak) { pdfDocument.NewPage(); return this; }
	public void Close() => pdfDocument.Close();
}

public class Style
{
	internal PdfFont Font;
	internal float? FontSize;
	internal Color FontColor;
	internal TextAlignment? TextAlignment;

	public Style SetFont(PdfFont font) { Font = font; return this; }
	public Style SetFontSize(float fontSize) { FontSize = fontSize; return this; }
	public Style SetFontColor(Color fontColor) { FontColor = fontColor; return this; }
	public Style SetTextAlignment(TextAlignment alignment) { TextAlignment = alignment; return this; }
}

public class Canvas
{
	readonly PdfCanvas pdfCanvas;
	readonly Rectangle rootArea;

	public Canvas(PdfCanvas pdfCanvas, Rectangle rootArea)
	{
		this.pdfCanvas = pdfCanvas;
		this.rootArea = rootArea;
	}

	// one line, its baseline one font size below the box's top, however low the box is
	public Canvas Add(Paragraph paragraph)
	{
		var phrase = paragraph.ToPhrase(null);
		var alignment = paragraph.GetTextAlignment();
		var x = alignment switch
		{
			TextAlignment.CENTER => (rootArea.GetLeft() + rootArea.GetRight()) / 2,
			TextAlignment.RIGHT => rootArea.GetRight(),
			_ => rootArea.GetLeft(),
		};
		ColumnText.ShowTextAligned(pdfCanvas.Content, (int)alignment, phrase, x, rootArea.GetTop() - phrase.Font.Size, 0);
		return this;
	}
}
