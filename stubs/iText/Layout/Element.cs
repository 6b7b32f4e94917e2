// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Layout.Borders;
using iText.Layout.Properties;
using SharpPdf = iTextSharp.text.pdf;
using Sharp = iTextSharp.text;

namespace iText.Layout.Element;

public abstract class AbstractElement
{
	// font: the document's, for what sets none of its own
	internal abstract Sharp.IElement ToSharp(PdfFont font);
}

public class Paragraph : AbstractElement
{
	readonly string text;
	readonly Style style = new();
	float marginBottom;

	public Paragraph(string text) => this.text = text;

	// the paragraph's own properties stand before the style's
	public Paragraph AddStyle(Style style)
	{
		this.style.Font ??= style.Font;
		this.style.FontSize ??= style.FontSize;
		this.style.FontColor ??= style.FontColor;
		this.style.TextAlignment ??= style.TextAlignment;
		return this;
	}

	public Paragraph SetTextAlignment(TextAlignment alignment) { style.TextAlignment = alignment; return this; }
	public Paragraph SetMarginBottom(float value) { marginBottom = value; return this; }

	internal TextAlignment GetTextAlignment() => style.TextAlignment ?? TextAlignment.LEFT;

	// iTextSharp breaks lines at \n and would draw the \r
	internal Sharp.Phrase ToPhrase(PdfFont font)
		=> new(text.Replace("\r", ""), new Sharp.Font((style.Font ?? font).BaseFont, style.FontSize ?? 12, Sharp.Font.NORMAL, (style.FontColor ?? ColorConstants.BLACK).Value));

	internal override Sharp.IElement ToSharp(PdfFont font)
		=> new Sharp.Paragraph(ToPhrase(font)) { Alignment = (int)GetTextAlignment(), SpacingAfter = marginBottom };
}

public class Cell
{
	readonly SharpPdf.PdfPCell cell = new();
	readonly List<Paragraph> content = new();

	/// <summary>
	/// Any non-null border gives a plain box, ignoring its width and colour; iText 7 draws the
	/// border as given, and null means no border in both.
	/// </summary>
	public Cell SetBorder(Border border) { cell.Border = border == null ? Sharp.Rectangle.NO_BORDER : Sharp.Rectangle.BOX; return this; }
	public Cell Add(Paragraph element) { content.Add(element); return this; }

	internal SharpPdf.PdfPCell ToSharp(PdfFont font)
	{
		foreach (var paragraph in content)
			cell.AddElement(paragraph.ToSharp(font));
		return cell;
	}
}

public class Table : AbstractElement
{
	readonly SharpPdf.PdfPTable table;
	readonly List<Cell> cells = new();

	/// <summary>
	/// PdfPTable treats these widths as relative and spreads them over its width, while iText 7
	/// takes them as absolute points.
	/// </summary>
	public Table(float[] pointColumnWidths) => table = new(pointColumnWidths);
	public Table(int numColumns) => table = new(numColumns);

	public Table UseAllAvailableWidth() { table.WidthPercentage = 100; return this; }
	public Table AddCell(Cell cell) { cells.Add(cell); return this; }
	public Table AddCell(Paragraph content) => AddCell(new Cell().Add(content));

	internal override Sharp.IElement ToSharp(PdfFont font)
	{
		foreach (var cell in cells)
			table.AddCell(cell.ToSharp(font));
		return table;
	}
}

public class Image : AbstractElement
{
	readonly Sharp.Image image;
	readonly Sharp.Paragraph paragraph = new();

	public Image(ImageData img) => image = img.Image;

	public Image Scale(float horizontalScaling, float verticalScaling) { image.ScalePercent(horizontalScaling * 100, verticalScaling * 100); return this; }
	public Image SetHeight(float height) { image.ScaleAbsolute(image.ScaledWidth * height / image.ScaledHeight, height); return this; }
	public Image SetMarginTop(float value) { paragraph.SpacingBefore = value; return this; }
	public Image SetMarginBottom(float value) { paragraph.SpacingAfter = value; return this; }
	public Image SetHorizontalAlignment(HorizontalAlignment horizontalAlignment) { paragraph.Alignment = (int)horizontalAlignment; return this; }

	// iTextSharp keeps the margins of a paragraph, not of an image
	internal override Sharp.IElement ToSharp(PdfFont font)
	{
		paragraph.Add(new Sharp.Chunk(image, 0, 0, true));
		return paragraph;
	}
}

public class AreaBreak
{
	/// <summary>
	/// The break type is ignored; Document.Add opens a new page for every AreaBreak, whereas iText
	/// 7 can also move to the next area or the last page.
	/// </summary>
	public AreaBreak(AreaBreakType areaBreakType) { }
}
