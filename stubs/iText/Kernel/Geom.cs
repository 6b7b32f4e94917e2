// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
namespace iText.Kernel.Geom;

public class Rectangle
{
	readonly float x, y, width, height;

	public Rectangle(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public float GetX() => x;
	public float GetY() => y;
	public float GetWidth() => width;
	public float GetHeight() => height;
	public float GetLeft() => x;
	public float GetRight() => x + width;
	public float GetBottom() => y;
	public float GetTop() => y + height;
}

public class PageSize : Rectangle
{
	public static readonly PageSize A4 = new(595, 842);

	public PageSize(float width, float height) : base(0, 0, width, height) { }
}
