/*
 * Builds the events section as a four-column table of date, time, text and user. It holds
 * MessagesPerPage messages per page. Begin and End are local well times: both methods convert them
 * to UTC with the well's time-zone offset before querying messages. Each shown message time is
 * converted back to local time. GetPagesCount and AddPages query the data source independently, so
 * both must see the same messages for the page estimate to match.
 */
using AlvotoSaubReport.Model;

using iText.IO.Font.Constants;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace DrateZa;

internal class MessagePagesCreator : PagesCreatorBase
{
    private readonly IReportDataSource dataSource;
    private float[] tableColumnWidths = null!;

    public DateTime Begin { get; set; }
    public DateTime End { get; set; }
    public int MessagesPerPage { get; set; } = 27;

    public MessagePagesCreator(IReportDataSource dataSource) : base()
    {
        this.dataSource = dataSource;
        HeaderPrefix = "Раздел \"События\"";
    }

    public override int GetPagesCount()
    {
        WellInfoReport wellInfo = dataSource.GetWellInfo();
        var utcBegin = Begin.FromTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);
        var utcEnd = End.FromTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);
        var messages = dataSource.GetMessages(utcBegin, utcEnd);
        int total = messages.Count();
        // For example, 60 messages at 27 per page give ceil(2.22) = 3 pages.
        return (int)Math.Ceiling(1.0 * total / MessagesPerPage);
    }

    public override void AddPages(Document document)
    {
        WellInfoReport wellInfo = dataSource.GetWellInfo();
        var utcBegin = Begin.FromTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);
        var utcEnd = End.FromTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);

        var messages = dataSource.GetMessages(utcBegin, utcEnd);
        var total = messages.Count();

        // With no messages, nothing is added, not even the section bookmark.
        if (total == 0)
            return;

        float pageWidth = document.GetPdfDocument().GetDefaultPageSize().GetWidth();
        float col0 = 60;
        float col1 = 60;
        float col3 = 100;
        // The text column takes whatever width the other three fixed columns leave; on a
        // 595-point-wide page that is 375 points.
        float col2 = pageWidth - col3 - col1 - col0;
        tableColumnWidths = new float[] { col0, col1, col2, col3 };

        PdfOutline outLine = MakeBookmarkOnCurrentPage($"Сообщения", document, document.GetPdfDocument().GetOutlines(false));
        // Starting one day early makes the first message's day differ and get a bookmark.
        DateTime lastDate = Begin.AddDays(-1);

        for (int i = 0; i < total; i += MessagesPerPage)
        {
            Table table = new Table(tableColumnWidths).UseAllAvailableWidth();

            // Skip and Take re-enumerate the messages for each page; i is always below total, so
            // part holds at least one message.
            var part = messages.Skip(i).Take(MessagesPerPage).ToList();
            foreach (var msg in part)
            {
                var date = msg.Date.ToTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);
                var dateCell = new Paragraph(date.ToString("dd.MM.yyyy")).AddStyle(StyleBase)
                    .SetTextAlignment(TextAlignment.CENTER);
                var timeCell = new Paragraph(date.ToString("HH:mm:ss")).AddStyle(StyleBase)
                    .SetTextAlignment(TextAlignment.CENTER);
                var messageCell = new Paragraph(msg.Text).AddStyle(StyleBase);
                var userCell = new Paragraph(msg.User ?? "").AddStyle(StyleBase);
                table.AddCell(dateCell);
                table.AddCell(timeCell);
                table.AddCell(messageCell);
                table.AddCell(userCell);

                // Day bookmarks are created before the table is added, so they point to the
                // current last page, where this chunk's header is also drawn.
                if (lastDate.Day != date.Day)
                {
                    lastDate = date;
                    MakeBookmarkOnCurrentPage($"{date:dd.MM.yyyy}", document, outLine);
                }
            }

            // Header times come from the first and last messages in the chunk, in local time.
            var partStartTime = part[0].Date.ToTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);
            var partEndTime = part[part.Count - 1].Date.ToTimeZoneOffsetHours(wellInfo.TimeZoneOffsetTotalHours);
            AddHeader(document, $" c {partStartTime:dd.MM.yy HH:mm} по {partEndTime:dd.MM.yy HH:mm}");
            document.Add(table);
            AddFooter(document, $"{document.GetPdfDocument().GetNumberOfPages()}", TextAlignment.RIGHT);
            // A break follows every chunk, including the last, so the section ends on a fresh
            // page.
            document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
        }

    }
}
