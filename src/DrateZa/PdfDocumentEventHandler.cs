/*
 * Forwards the document's page count to a callback on each PDF document event, but only when the
 * count has changed since the last call.
 */
using iText.Kernel.Events;
using iText.Kernel.Pdf;

namespace DrateZa;

internal class PdfDocumentEventHandler : IEventHandler
{
    readonly Action<int> pageCountUpdated;
    /// <summary>
    /// Starting at int.MinValue makes the first event always report its count.
    /// </summary>
    int lastPageCount = int.MinValue;

    public PdfDocumentEventHandler(Action<int> pageCountUpdated)
    {
        this.pageCountUpdated = pageCountUpdated;
    }

    public void HandleEvent(Event currentEvent)
    {
        if(currentEvent is PdfDocumentEvent documentEvent)
        {
            PdfDocument document = documentEvent.GetDocument();
            var count = document.GetNumberOfPages();
            if (lastPageCount != count)
            {
                lastPageCount = count;
                pageCountUpdated?.Invoke(count);
            }
        }
    }
}
