// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iText.Kernel.Pdf;

namespace iText.Kernel.Events;

public abstract class Event { }

public interface IEventHandler
{
	void HandleEvent(Event currentEvent);
}

public class PdfDocumentEvent : Event
{
	public const string START_PAGE = "StartPdfPage";

	readonly PdfPage page;

	internal PdfDocumentEvent(PdfPage page) => this.page = page;

	public PdfDocument GetDocument() => page.Document;
}
