// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using System.Text;
using iTextSharp.text.pdf;

namespace iText.Kernel.Font;

public class PdfFont
{
	internal readonly BaseFont BaseFont;

	internal PdfFont(BaseFont baseFont) => BaseFont = baseFont;
}

public static class PdfFontFactory
{
	public enum EmbeddingStrategy { FORCE_EMBEDDED, PREFER_EMBEDDED }

	static PdfFontFactory() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

	// iTextSharp takes a font program given as bytes by a name ending in .ttf; the standard fonts it never embeds
	public static PdfFont CreateFont(byte[] fontProgram, string encoding, EmbeddingStrategy embeddingStrategy)
		=> new(BaseFont.CreateFont("font.ttf", SharpEncoding(encoding), true, false, fontProgram, null));

	public static PdfFont CreateFont(string fontProgram, string encoding, EmbeddingStrategy embeddingStrategy)
		=> new(BaseFont.CreateFont(fontProgram, SharpEncoding(encoding), true));

	// iText 7 names the code page "CP1251", iTextSharp "Cp1251"
	static string SharpEncoding(string encoding) => encoding.StartsWith("CP") ? "Cp" + encoding[2..] : encoding;
}
