// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using iTextSharp.text;

namespace iText.Kernel.Colors;

public abstract class Color
{
	internal readonly BaseColor Value;

	protected Color(BaseColor value) => Value = value;
}

public class DeviceRgb : Color
{
	public DeviceRgb(int r, int g, int b) : base(new BaseColor(r, g, b)) { }
	public DeviceRgb(float r, float g, float b) : base(new BaseColor(r, g, b)) { }
}

public static class ColorConstants
{
	public static readonly Color BLACK = new DeviceRgb(0, 0, 0);
}
