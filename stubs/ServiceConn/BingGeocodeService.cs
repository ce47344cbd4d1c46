// Stand-in for the Bing geocode service reference: a proxy-shaped client that looks the query up in Addresses.csv.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PelvoZa.ServiceConn.BingGeocodeService
{
	public enum Confidence { High, Medium, Low }

	public class Credentials
	{
		public string ApplicationId;
		public string Token;
	}

	public class ExecutionOptions
	{
		public bool SuppressFaults;
	}

	public class FilterBase { }

	public class ConfidenceFilter : FilterBase
	{
		public Confidence MinimumConfidence;
	}

	public class GeocodeOptions
	{
		public ObservableCollection<FilterBase> Filters;
	}

	public class GeocodeRequest
	{
		public Credentials Credentials = new Credentials();
		public string Culture;
		public string Query;
		public ExecutionOptions ExecutionOptions;
		public GeocodeOptions Options;
	}

	public class GeocodeLocation
	{
		public double Latitude;
		public double Longitude;
	}

	public class GeocodeResult
	{
		public Confidence Confidence;
		public ObservableCollection<GeocodeLocation> Locations;
	}

	public class GeocodeResponse
	{
		public ObservableCollection<GeocodeResult> Results { get; set; }
	}

	public class GeocodeCompletedEventArgs : DistrBldrSvcRef.ServiceCompletedEventArgs<GeocodeResponse>
	{
		public GeocodeCompletedEventArgs(GeocodeResponse result, object userState) : base(result, null, userState) { }
	}

	public class GeocodeServiceClient
	{
		private static readonly string[][] addresses = DistrBldrSvcRef.DataFile.Read("Addresses.csv");

		/// <summary>
		/// The binding and address are ignored in this stub; the generated proxy sends requests to
		/// that endpoint.
		/// </summary>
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
					Confidence = string.Equals(a[0], request.Query.Trim(), StringComparison.OrdinalIgnoreCase) ? Confidence.High : Confidence.Medium,
					Locations = new ObservableCollection<GeocodeLocation> { new GeocodeLocation { Latitude = DistrBldrSvcRef.DataFile.Number(a[1]), Longitude = DistrBldrSvcRef.DataFile.Number(a[2]) } }
				})
				.Where(r => r.Confidence <= minimum)
				.OrderBy(r => r.Confidence);
			// The completion event is raised before GeocodeAsync returns; the generated proxy
			// raises it later, once the service has replied.
			GeocodeCompleted?.Invoke(this, new GeocodeCompletedEventArgs(new GeocodeResponse { Results = new ObservableCollection<GeocodeResult>(results) }, userState));
		}
	}
}
