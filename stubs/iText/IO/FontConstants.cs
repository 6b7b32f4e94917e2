// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
namespace iText.IO.Font.Constants;

public static class StandardFonts
{
	public const string HELVETICA = "Helvetica";
}
