// Reads the comma-separated data files embedded beside the service stand-ins.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PelvoZa.ServiceConn
{
	internal static class DataFile
	{
		// the rows' fields, header line left out
		public static string[][] Read(string name)
		{
			using (var reader = new StreamReader(typeof(DataFile).Assembly.GetManifestResourceStream(name)))
			{
				return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(line => line.Split(',')).ToArray();
			}
		}

		public static double Number(string text)
		{
			return double.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
