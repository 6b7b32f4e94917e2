/*
 * Defines what passes between the report and its data. A source hands out well details and the
 * local-time span of its data. It also hands out, for a requested span, sequences of sensor
 * records and operator messages. All of these are plain mutable classes with public setters.
 */
namespace AlvotoSaubReport.Model;

/// <summary>What the report reads. The getters take UTC bounds and give records whose Date is UTC.</summary>
public interface IReportDataSource
{
    WellInfoReport GetWellInfo();
    AnalyzeResult Analyze();
    /// <summary>
    /// Results are IEnumerable, so a source may produce them lazily, as the example does with
    /// yield.
    /// </summary>
    IEnumerable<DataSaubReport> GetDataSaubItems(DateTime begin, DateTime end);
    IEnumerable<MessageReport> GetMessages(DateTime begin, DateTime end);
}

/// <summary>The span the data covers, in the well's local time.</summary>
public class AnalyzeResult
{
    public DateTime MinDate { get; set; }
    public DateTime MaxDate { get; set; }
}

public class DataSaubReport
{
    public DateTime Date { get; set; }
    /// <summary>
    /// Every reading is nullable so that a missing sample can be null; the example leaves
    /// RotorTorque and Pump1Flow null on some records.
    /// </summary>
    public int? Mode { get; set; }
    public int? IdFeedRegulator { get; set; }
    public double? WellDepth { get; set; }
    public double? BitDepth { get; set; }
    public double? BlockPosition { get; set; }
    public double? BlockSpeed { get; set; }
    public double? Pressure { get; set; }
    public double? PressureSp { get; set; }
    public double? PressureSpDevelop { get; set; }
    public double? AxialLoad { get; set; }
    public double? HookWeight { get; set; }
    public double? RotorTorque { get; set; }
    public double? RotorSpeed { get; set; }
    public double? Flow { get; set; }
    public double? Pump0Flow { get; set; }
    public double? Pump1Flow { get; set; }
    public double? Pump2Flow { get; set; }
}

public class WellInfoReport
{
    /// <summary>
    /// Text fields start as empty strings, so they are null only if a caller sets them so.
    /// </summary>
    public string Customer { get; set; } = "";
    public string Deposit { get; set; } = "";
    public string Cluster { get; set; } = "";
    public string Well { get; set; } = "";
    public string TimeZoneId { get; set; } = "";
    /// <summary>
    /// Nullable, unlike the other fields, so a well without a known start date can be described.
    /// </summary>
    public DateTime? DrillingStartDate { get; set; }
    /// <summary>
    /// A double, so fractional offsets fit; in the example it is 5, the gap between Analyze's local
    /// dates and the UTC record dates.
    /// </summary>
    public double TimeZoneOffsetTotalHours { get; set; }
}

public class MessageReport
{
    public DateTime Date { get; set; }
    public string Text { get; set; } = "";
    /// <summary>
    /// Nullable, while Text defaults to empty; the example leaves every third message without a
    /// user.
    /// </summary>
    public string? User { get; set; }
}
