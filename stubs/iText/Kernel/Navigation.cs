// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
namespace iText.Kernel.Pdf.Navigation;

public class PdfExplicitDestination
{
	internal readonly PdfPage Page;
	internal readonly float Top;

	PdfExplicitDestination(PdfPage page, float top)
	{
		Page = page;
		Top = top;
	}

	public static PdfExplicitDestination CreateFitH(PdfPage page, float top) => new(page, top);
}
