// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using SharpImage = iTextSharp.text.Image;

namespace iText.IO.Image;

public class ImageData
{
	internal readonly SharpImage Image;

	internal ImageData(SharpImage image) => Image = image;
}

public static class ImageDataFactory
{
	public static ImageData Create(byte[] bytes) => new(SharpImage.GetInstance(bytes));
}
