// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iText.Kernel.Events;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Action;
using Sharp = iTextSharp.text;
using SharpPdf = iTextSharp.text.pdf;

namespace iText.Kernel.Pdf;

public class PdfWriter
{
	internal readonly Stream Stream;

	public PdfWriter(Stream stream) => Stream = stream;
}

public class PdfDocument : IDisposable
{
	readonly PdfWriter pdfWriter;
	readonly List<(string type, IEventHandler handler)> eventHandlers = new();
	PageSize defaultPageSize = PageSize.A4;
	PdfPage lastPage;
	PdfOutline outlines;
	bool closing;

	internal Sharp.Document Document;
	internal SharpPdf.PdfWriter Writer;

	public PdfDocument(PdfWriter writer) => pdfWriter = writer;

	// iTextSharp writes a font into the file where it is first used
	public void AddFont(PdfFont font) { }
	public void SetDefaultPageSize(PageSize pageSize) => defaultPageSize = pageSize;
	public PageSize GetDefaultPageSize() => defaultPageSize;
	public void AddEventHandler(string type, IEventHandler handler) => eventHandlers.Add((type, handler));
	public PdfPage GetLastPage() => lastPage;
	public int GetNumberOfPages() => lastPage?.Number ?? 0;
	public PdfOutline GetOutlines(bool updateOutlines) => outlines ??= new(this, Writer.RootOutline);
	public void Dispose() => Close();

	// as in iText 7, the first page is made when the first content comes
	internal Sharp.Document Open()
	{
		if (Document != null) return Document;
		Document = new(new Sharp.Rectangle(defaultPageSize.GetWidth(), defaultPageSize.GetHeight()));
		Writer = SharpPdf.PdfWriter.GetInstance(Document, pdfWriter.Stream);
		Writer.PageEvent = new PageEvents(this);
		Document.Open();
		return Document;
	}

	// iTextSharp skips a page that nothing was drawn on; iText 7 keeps a page once it is made
	internal void NewPage()
	{
		Open();
		Writer.PageEmpty = false;
		Document.NewPage();
	}

	internal void Close()
	{
		if (Document == null || closing) return;
		closing = true;
		Writer.PageEmpty = false;
		Document.Close();
	}

	// the page that iTextSharp starts while closing is never written
	void StartPage()
	{
		if (closing) return;
		lastPage = new(this, GetNumberOfPages() + 1);
		foreach (var (type, handler) in eventHandlers)
			if (type == PdfDocumentEvent.START_PAGE)
				handler.HandleEvent(new PdfDocumentEvent(lastPage));
	}

	class PageEvents(PdfDocument document) : SharpPdf.PdfPageEventHelper
	{
		public override void OnStartPage(SharpPdf.PdfWriter writer, Sharp.Document sharpDocument) => document.StartPage();
	}
}

public class PdfPage
{
	internal readonly PdfDocument Document;
	internal readonly int Number;

	internal PdfPage(PdfDocument document, int number)
	{
		Document = document;
		Number = number;
	}

	public Rectangle GetPageSize() => Document.GetDefaultPageSize();
}

public class PdfOutline
{
	readonly PdfDocument document;
	readonly PdfOutline parent;
	readonly string title;
	SharpPdf.PdfOutline outline;

	internal PdfOutline(PdfDocument document, SharpPdf.PdfOutline root)
	{
		this.document = document;
		outline = root;
	}

	PdfOutline(PdfOutline parent, string title)
	{
		document = parent.document;
		this.parent = parent;
		this.title = title;
	}

	public PdfOutline AddOutline(string title) => new(this, title);

	// iTextSharp makes a bookmark together with its action, so the bookmark is made here
	public void AddAction(PdfAction action)
	{
		var destination = new SharpPdf.PdfDestination(SharpPdf.PdfDestination.FITH, action.Destination.Top);
		outline = new(parent.outline, SharpPdf.PdfAction.GotoLocalPage(action.Destination.Page.Number, destination, document.Writer), title);
	}
}
