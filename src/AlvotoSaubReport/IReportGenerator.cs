/*
 * Declares a report maker: the caller sets span, step and sections, may subscribe to progress,
 * then calls Make with a file name.
 */
using AlvotoSaubReport.FileMaker;

namespace AlvotoSaubReport;

public interface IReportGenerator
{
    DateTime Begin { get; set; }
    DateTime End { get; set; }
    TimeSpan Step { get; set; }
    bool WithCharts { get; set; }
    bool WithEvents { get; set; }
    event EventHandler<ProgressEventArgs>? OnProgress;
    string GetReportDefaultFileName();
    void Make(string fileName);
    int GetPagesCount();
}
