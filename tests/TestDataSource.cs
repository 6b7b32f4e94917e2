/*
 * Serves a fixed well and synthetic minute records to the report generator: GetDataSaubItems
 * yields one record per minute from Start up to Start + Length, filtered to [begin, end), and
 * GetMessages filters the Messages list the same way. Analyze reports the bounds in local time,
 * Offset hours after the UTC Start, while records and messages carry UTC dates.
 */
using AlvotoSaubReport.Model;

namespace Tests;

// Records every minute from Start (UTC) for Length; the well's local time is Offset hours ahead.
class TestDataSource : IReportDataSource
{
	public DateTime Start { get; set; } = new(2026, 3, 1, 16, 30, 0, DateTimeKind.Utc);
	public TimeSpan Length { get; set; } = TimeSpan.FromHours(3);
	public double Offset { get; set; } = 3;
	public string Well { get; set; } = "101";
	public Func<DateTime, int?> FeedRegulator { get; set; } = _ => 1;
	public Func<DateTime, double?> BitDepth { get; set; } = _ => 990;
	public List<MessageReport> Messages { get; } = new();
	public DateTime LocalStart => Start.AddHours(Offset);
	public DateTime LocalStop => LocalStart + Length;

	public WellInfoReport GetWellInfo() => new()
	{
		Customer = "ООО Заказчик",
		Deposit = "Южное",
		Cluster = "7",
		Well = Well,
		TimeZoneId = "Europe/Moscow",
		TimeZoneOffsetTotalHours = Offset,
	};

	public AnalyzeResult Analyze() => new() { MinDate = LocalStart, MaxDate = LocalStop };

	public IEnumerable<DataSaubReport> GetDataSaubItems(DateTime begin, DateTime end)
	{
		for (var date = Start; date < Start + Length; date = date.AddMinutes(1))
			if (date >= begin && date < end)
				yield return new() { Date = date, Mode = 1, IdFeedRegulator = FeedRegulator(date), WellDepth = 1000 + (date - Start).TotalMinutes, BitDepth = BitDepth(date), RotorSpeed = 60 };
	}

	public IEnumerable<MessageReport> GetMessages(DateTime begin, DateTime end) => Messages.Where(m => m.Date >= begin && m.Date < end);
}
