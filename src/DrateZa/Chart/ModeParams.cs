/*
 * Holds a mode id, its label text and a fill colour built from red, green and blue components in
 * the range 0 to 255.
 */
using iText.Kernel.Colors;

namespace DrateZa.Chart
{
    class ModeParams
    {
        public int Id { get; set; }
        public Color Color { get; set; }
        public string Text { get; set; }
        public ModeParams(int id, string text, int r, int g, int b)
        {
            Id = id;
            Text = text;
            Color = new DeviceRgb(r, g, b);
        }
    }
}
