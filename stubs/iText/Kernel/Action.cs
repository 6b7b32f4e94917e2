// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iText.Kernel.Pdf.Navigation;

namespace iText.Kernel.Pdf.Action;

public class PdfAction
{
	internal readonly PdfExplicitDestination Destination;

	PdfAction(PdfExplicitDestination destination) => Destination = destination;

	public static PdfAction CreateGoTo(PdfExplicitDestination destination) => new(destination);
}
