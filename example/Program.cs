/*
 * Top-level statements build a two-day synthetic data source and one PDF report over its whole
 * span, with one-minute steps, charts and events. The statements then print progress and write the
 * file. ExampleDataSource makes records only as the report enumerates them, using yield, so
 * nothing is held in memory. Record and message dates are UTC from Start. Begin, End and Analyze
 * use the same instants shifted by OffsetHours into the well's local time.
 */
using AlvotoSaubReport;
using AlvotoSaubReport.Model;
using DrateZa;

// The caller's part: a data source over two days of records made on request, and one report of both sections.
var source = new ExampleDataSource();
// Begin and End are Start + 5 h and Stop + 5 h, the same bounds Analyze returns, so the report
// covers all 48 hours of data.
IReportGenerator generator = new ReprotGeneratorPdf(source)
{
	Begin = source.Start.AddHours(ExampleDataSource.OffsetHours),
	End = source.Stop.AddHours(ExampleDataSource.OffsetHours),
	Step = TimeSpan.FromMinutes(1),
	WithCharts = true,
	WithEvents = true,
};
// The format right-aligns the progress in five characters with at most one decimal: 42.5 prints "
// 42.5%", 100 prints "  100%".
generator.OnProgress += (_, e) => Console.WriteLine($"{e.Progress,5:0.#}% {e.CurrentPage}/{e.TotalPages} {e.Operation}");
// A path given as the first argument wins over the generator's default name.
var fileName = args.Length > 0 ? args[0] : generator.GetReportDefaultFileName();
generator.Make(fileName);
Console.WriteLine(fileName);

class ExampleDataSource : IReportDataSource
{
	/// <summary>
	/// The same value is reported as TimeZoneOffsetTotalHours and used to shift UTC times to local
	/// ones.
	/// </summary>
	public const double OffsetHours = 5;
	public DateTime Start { get; } = new(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc);
	public DateTime Stop => Start.AddDays(2);

	public WellInfoReport GetWellInfo() => new()
	{
		Customer = "ООО \"Буровая компания\"",
		Deposit = "Восточное",
		Cluster = "12",
		Well = "305/2",
		TimeZoneId = "Asia/Yekaterinburg",
		DrillingStartDate = Start.AddDays(-10),
		TimeZoneOffsetTotalHours = OffsetHours,
	};

	public AnalyzeResult Analyze() => new() { MinDate = Start.AddHours(OffsetHours), MaxDate = Stop.AddHours(OffsetHours) };

	public IEnumerable<DataSaubReport> GetDataSaubItems(DateTime begin, DateTime end)
	{
		// Starts at the later of begin and Start, steps 10 s and stops before both end and Stop;
		// the full two days give 172800 / 10 = 17280 records.
		for (var date = begin > Start ? begin : Start; date < end && date < Stop; date = date.AddSeconds(10))
		{
			var t = (date - Start).TotalSeconds;
			// The cast applies to t before the integer division, so k counts 10-second steps; k =
			// 0 and every 97th step have a null RotorTorque, and every 53rd step has a null
			// Pump1Flow.
			var k = (long)t / 10;
			// Depth grows 1 m per 1200 s: after one day t = 86400 gives 1572.
			var depth = 1500 + t / 1200;
			// Mode changes every 2400 s through eight codes (t = 5000 picks index 2, mode 2),
			// IdFeedRegulator cycles 1 to 5 every 1500 s, and BitDepth stays 5 to 10 m above
			// WellDepth.
			yield return new DataSaubReport
			{
				Date = date,
				Mode = new[] { 0, 1, 2, 3, 4, 5, 6, 10 }[(int)(t / 2400) % 8],
				IdFeedRegulator = 1 + (int)(t / 1500) % 5,
				WellDepth = depth,
				BitDepth = depth - 5 - 5 * Math.Sin(t / 3000),
				BlockPosition = 15 + 12 * Math.Sin(t / 300),
				BlockSpeed = 100 + 80 * Math.Sin(t / 700),
				Pressure = 120 + 30 * Math.Sin(t / 900),
				PressureSp = 140,
				PressureSpDevelop = 90 + 10 * Math.Cos(t / 1100),
				AxialLoad = 8 + 4 * Math.Sin(t / 500),
				HookWeight = 60 + 10 * Math.Cos(t / 800),
				RotorTorque = k % 97 == 0 ? null : 12 + 6 * Math.Sin(t / 400),
				RotorSpeed = 60 + 20 * Math.Cos(t / 600),
				Flow = 30 + 5 * Math.Sin(t / 1000),
				Pump0Flow = 12 + 3 * Math.Sin(t / 650),
				Pump1Flow = k % 53 == 0 ? null : 10 + 2 * Math.Cos(t / 750),
				Pump2Flow = 8 + Math.Sin(t / 850),
			};
		}
	}

	public IEnumerable<MessageReport> GetMessages(DateTime begin, DateTime end)
	{
		// Forty messages, 70 minutes apart from Start + 3 min; the last one, at minute 2733, still
		// falls before Stop at minute 2880.
		for (int i = 0; i < 40; i++)
		{
			var date = Start.AddMinutes(70 * i + 3);
			// The window is half-open, and every third message (numbers 1, 4, 7, …) has no user.
			if (date >= begin && date < end)
				yield return new MessageReport { Date = date, Text = $"Сообщение №{i + 1}: смена режима бурения", User = i % 3 == 0 ? null : "Иванов И.И." };
		}
	}
}
