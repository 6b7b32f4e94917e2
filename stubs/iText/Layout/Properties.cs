// Stand-in for iText 7: only the iText 7 types and members that the report calls, handing their work on to iTextSharp.LGPLv2.Core.
using SharpElement = iTextSharp.text.Element;

namespace iText.Layout.Properties;

public enum TextAlignment { LEFT = SharpElement.ALIGN_LEFT, CENTER = SharpElement.ALIGN_CENTER, RIGHT = SharpElement.ALIGN_RIGHT }

public enum HorizontalAlignment { CENTER = SharpElement.ALIGN_CENTER }

public enum AreaBreakType { NEXT_PAGE }
