/*
 * Shared base for report sections. Subclasses report how many pages they need and add them to a
 * document. They use the header, footer and bookmark helpers, which all draw on or point to the
 * document's current last page. StyleBase and HeaderPrefix start as null and must be assigned
 * before AddHeader or AddFooter is called.
 */
using AlvotoSaubReport.Model;

using DrateZa.Chart;

using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Action;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Navigation;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace DrateZa;

internal abstract class PagesCreatorBase
{
    public Style StyleBase { get; set; } = null!;
    public string HeaderPrefix { get; set; } = null!;

    public abstract void AddPages(Document document);
    public abstract int GetPagesCount();

    protected void AddFooter(Document document, string pageNumber, TextAlignment textAlignment = TextAlignment.RIGHT)
    {
        PdfPage page = document.GetPdfDocument().GetLastPage();
        PdfCanvas canvas = new(page);
        Rectangle size = page.GetPageSize();
        // Places a 10-point-high strip 20 points above the page bottom, inset 20 points on each
        // side.
        Rectangle footerRect = new(20, 20, size.GetWidth() - 40, 10);
        Canvas footer = new(canvas, footerRect);
        var footerText = new Paragraph(pageNumber).AddStyle(StyleBase)
            .SetTextAlignment(textAlignment);
        footer.Add(footerText);
    }

    protected void AddHeader(Document document, string headerBody)
    {
        PdfPage page = document.GetPdfDocument().GetLastPage();
        PdfCanvas canvas = new(page);
        Rectangle size = page.GetPageSize();
        // Places a 15-point-high strip 30 points below the page top, starting 40 points from the
        // left and extending to the right edge.
        Rectangle headerRect = new(40, size.GetBottom() + size.GetHeight() - 30, size.GetWidth() - 40, 15);
        Canvas header = new(canvas, headerRect);
        var headerText = new Paragraph($"{HeaderPrefix} {headerBody}").AddStyle(StyleBase)
            .SetTextAlignment(TextAlignment.LEFT);
        header.Add(headerText);
    }

    /// <summary>
    /// When no parent outline is given, the bookmark goes under the document's root outline. It
    /// jumps to the top of the current last page, fitted to the page width.
    /// </summary>
    protected static PdfOutline MakeBookmarkOnCurrentPage(string title, Document document, PdfOutline? pdfOutline = null)
    {
        var outline = pdfOutline ?? document.GetPdfDocument().GetOutlines(false);
        var bookmark = outline.AddOutline(title);
        var lastPage = document.GetPdfDocument().GetLastPage();
        var dest = PdfExplicitDestination.CreateFitH(lastPage, lastPage.GetPageSize().GetTop());
        var action = PdfAction.CreateGoTo(dest);
        bookmark.AddAction(action);
        return bookmark;
    }



}
