/*
 * Carries one progress report: the running operation, its percentage and the page position.
 */
namespace AlvotoSaubReport.FileMaker;

public class ProgressEventArgs : EventArgs
{
    public string? Operation { get; set; }
    public float Progress { get; set; }
    public int CurrentPage { get; set; }
    public int TotalPages { get; set; }
}
