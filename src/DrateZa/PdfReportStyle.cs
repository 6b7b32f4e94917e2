/*
 * Holds the font and paragraph styles that a report's sections share.
 */
using iText.IO.Font.Constants;
using iText.Kernel.Font;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Properties;

namespace DrateZa;

public class PdfReprtStyle
{
    public PdfFont FontBase { get; set; } = null!;
    public Style StyleBase { get; set; } = null!;

    public Style StyleH1 { get; set; } = null!;
}
