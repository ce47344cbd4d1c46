// Stand-in for the Bing geocode service reference: a proxy-shaped client that looks the query up in Addresses.csv.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PelvoZa.ServiceConn.BingGeocodeService
{
	public enum Confidence { High, Medium, Low }

	public class Credentials
	{
		public string ApplicationId { get; set; }
		public string Token { get; set; }
	}

	public class ExecutionOptions
	{
		public bool SuppressFaults { get; set; }
	}

	public class FilterBase { }

	public class ConfidenceFilter : FilterBase
	{
		public Confidence MinimumConfidence { get; set; }
	}

	public class GeocodeOptions
	{
		public ObservableCollection<FilterBase> Filters { get; set; }
	}

	public class GeocodeRequest
	{
		public Credentials Credentials { get; set; } = new Credentials();
		public string Culture { get; set; }
		public string Query { get; set; }
		public ExecutionOptions ExecutionOptions { get; set; }
		public GeocodeOptions Options { get; set; }
	}

	public class GeocodeLocation
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public class GeocodeResult
	{
		public string DisplayName { get; set; }
		public Confidence Confidence { get; set; }
		public ObservableCollection<GeocodeLocation> Locations { get; set; }
	}

	public class GeocodeResponse
	{
		public ObservableCollection<GeocodeResult> Results { get; set; }
	}

	public class GeocodeCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly GeocodeResponse result;
		public GeocodeCompletedEventArgs(GeocodeResponse result, object userState) : base(null, false, userState) { this.result = result; }
		public GeocodeResponse Result
		{
			get { return result; }
		}
	}

	public class GeocodeServiceClient
	{
		private static readonly string[][] addresses = DataFile.Read("Addresses.csv");

		public GeocodeServiceClient(Binding binding, EndpointAddress remoteAddress) { }

		public event EventHandler<GeocodeCompletedEventArgs> GeocodeCompleted;

		// an exact match is High confidence, an address holding every word of the query Medium
		public void GeocodeAsync(GeocodeRequest request, object userState)
		{
			string[] words = request.Query.ToLowerInvariant().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			Confidence minimum = request.Options.Filters.OfType<ConfidenceFilter>().Select(f => f.MinimumConfidence).DefaultIfEmpty(Confidence.Low).Min();
			var results = addresses
				.Where(a => words.All(a[0].ToLowerInvariant().Split(' ').Contains))
				.Select(a => new GeocodeResult
				{
					DisplayName = a[0],
					Confidence = string.Equals(a[0], request.Query.Trim(), StringComparison.OrdinalIgnoreCase) ? Confidence.High : Confidence.Medium,
					Locations = new ObservableCollection<GeocodeLocation> { new GeocodeLocation { Latitude = DataFile.Number(a[1]), Longitude = DataFile.Number(a[2]) } }
				})
				.Where(r => r.Confidence <= minimum)
				.OrderBy(r => r.Confidence);
			GeocodeCompleted?.Invoke(this, new GeocodeCompletedEventArgs(new GeocodeResponse { Results = new ObservableCollection<GeocodeResult>(results) }, userState));
		}
	}
}
