// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iTextSharp.text.pdf;

namespace iText.Kernel.Pdf.Extgstate;

public class PdfExtGState
{
	internal readonly PdfGState State = new();

	public PdfExtGState SetFillOpacity(float fillingOpacity)
	{
		State.FillOpacity = fillingOpacity;
		return this;
	}
}
