// One short test a job, through the app as the host starts it and the host's typed commands.
using System;
using System.IO;
using PelvoZa.SilverlightOpenDistricts;
using Silverlight.Host;
using Xunit;

public class JobTests
{
	private static System.Windows.FrameworkElement root;
	private static readonly string startOutput;

	static JobTests()
	{
		startOutput = Capture(() => root = PluginHost.Start(new App(), new Uri("http://localhost/OpenDistricts.html")));
	}

	private static string Capture(Action action)
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	private static string Run(params string[] commands)
	{
		return Capture(() => { foreach (string command in commands) PluginHost.Run(root, command); });
	}

	[Fact]
	public void StartLoadsThePlan()
	{
		Assert.Equal("", startOutput);
		Assert.Contains("districtID=2, population=90000, deviation=-10000", Run("show DataGridForDistrictSummaries.ItemsSource"));
	}
}
