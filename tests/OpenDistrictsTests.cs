// Tests of the app, started as the host starts it and driven by the host's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.ViewModel;
using PelvoZa.SilverlightOpenDistricts;
using Silverlight.Host;
using Xunit;

/// <summary>
/// The page root is static, started once and shared, so any state one test leaves behind, such as
/// the map view or a toggle, is what later tests see.
/// </summary>
public class OpenDistrictsTests
{
	private static FrameworkElement root;
	/// <summary>
	/// This runs once, when the class is first used. The captured action assigns root as a side
	/// effect, and the first test expects the start to print nothing.
	/// </summary>
	private static readonly string startOutput = Capture(() => root = PluginHost.Start(new App(), new Uri("http://localhost/OpenDistricts.html")));

	/// <summary>
	/// Console output goes to a buffer and is restored in finally, so a throwing action still
	/// leaves the console as it was; the exception then propagates and the captured text is lost.
	/// </summary>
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
	public void StartShowsTheDistrictSummaries()
	{
		Assert.Equal("", startOutput);
		// Load divides the total population of all regions, assigned or not, by the number of
		// districts. Deviations of 2000, -10000 and 3000 mean an ideal of 100000, so the regions
		// sum to 300000, and 5000 of that lies outside the three districts.
		Assert.Equal("  District: districtID=1, population=102000, deviation=2000\n  District: districtID=2, population=90000, deviation=-10000\n  District: districtID=3, population=103000, deviation=3000\n", Run("show DataGridForDistrictSummaries.ItemsSource"));
	}

	[Fact]
	public void StartWithAnUnknownEndpointIsLoggedWithoutACrash()
	{
		Application app = Application.Current;
		app.Resources["WCFServiceBinidingName"] = "Unknown";
		string output = Capture(() => PluginHost.Start(app, new Uri("http://localhost/OpenDistricts.html")));
		// Removing the resource and setting RootVisual back to root lets the later tests keep
		// driving the original page.
		app.Resources.Remove("WCFServiceBinidingName");
		app.RootVisual = root;
		// The prefix shows that the start failure went through Log.HandleInternalError.
		Assert.StartsWith("Internal error: Problem initializing the view model Could not find endpoint element with name 'Unknown'", output);
		Assert.DoesNotContain("Failed", output);
	}

	[Fact]
	public void FindPinsTheAddressAndZoomsThere()
	{
		Run("click Find", "type txtBx_Address 15 river lane cedar falls", "key txtBx_Address Enter");
		// A match centres the map on the pin at zoom 17 and leaves the data unfrozen.
		Assert.Equal("38.25,-77.8\n17\nFalse\n", Run("show MyXamlMainMap.Center", "show MyXamlMainMap.ZoomLevel", "show viewModelBase.isFreezeData"));
		Assert.StartsWith("  Pushpin: Location=38.25,-77.8,", Run("show geocodeLayer.Children"));
	}

	[Fact]
	public void FindWithoutAMatchLeavesTheMap()
	{
		Run("view 38 -77 9", "click Find", "type txtBx_Address Nowhere Road", "type txtBx_Address Nowhere Road", "click btn_AddressFind");
		Assert.Equal("Address not found: Nowhere Road\n", Run("show lbl_findStatus.Content"));
		// After Clear the text is empty, and a find with empty text leaves the earlier view of
		// 38,-77 at zoom 9 unchanged.
		Assert.Equal("\n38,-77\n9\n", Run("click Clear", "click btn_AddressFind", "show txtBx_Address.Text", "show MyXamlMainMap.Center", "show MyXamlMainMap.ZoomLevel"));
	}

	[Fact]
	public void FullScreenTogglesAndTheButtonFollows()
	{
		Assert.Equal("Full screen: True\nExit Full Screen\n", Run("click btn_FullScreen", "show btn_FullScreen.Content"));
		Assert.Equal("Full screen: False\nFull Screen\n", Run("click Exit Full Screen", "show btn_FullScreen.Content"));
	}

	[Fact]
	public void BingAndOpenStreetMapsToggle()
	{
		Assert.Equal("MercatorMode: \nRoadMode: \n", Run("click Bing", "show MyXamlMainMap.Mode", "click Bing", "show MyXamlMainMap.Mode"));
		var map = (Map)PluginHost.Value(root, "MyXamlMainMap");
		Run("click Open Street Maps");
		// The source's format puts zoom first, so GetUri(1, 2, 3), with x 1, y 2 and zoom 3, gives
		// 3/1/2.png.
		Assert.Equal("http://tile.openstreetmap.org/3/1/2.png", ((MapTileLayer)map.Children[0]).TileSources[0].GetUri(1, 2, 3).ToString());
		Run("click Open Street Maps");
		Assert.DoesNotContain(map.Children, layer => layer is MapTileLayer);
	}

	[Fact]
	public void LinksNavigate()
	{
		Assert.Equal("Navigate (_blank): http://localhost/MyDistrictBuilderMassDataReport.html\n", Run("click Mass Data Report"));
	}

	[Fact]
	public void MapClickAndViewChange()
	{
		Assert.Equal("46.55886,-70.3125\n", Run("view 0 0 3", "mapclick 0 0", "show viewModelBase.mapMouseLatLon"));
		Assert.Equal("38.5,-77.5\n12\n38.5,-77.5\n", Run("view 38.5 -77.5 12", "mapdoubleclick 400 300", "show viewModelBase.mapMouseLatLon", "show lbl_ZoomLevel.Content", "show MyMiniMap.Center"));
	}

	[Fact]
	public void KeysToggleEasyClickAndFreezeData()
	{
		string[] toggleAndShow = { "key LayoutRoot Z", "key LayoutRoot F", "show viewModelBase.isEasyClickMode", "show viewModelBase.isFreezeData" };
		// Each key flips its flag, so running the same four commands twice brings both flags back
		// to False and leaves the shared page as it was.
		Assert.Equal("True\nTrue\nFalse\nFalse\n", Run(toggleAndShow) + Run(toggleAndShow));
	}

	[Fact]
	public void ZoomToTheChosenDistrict()
	{
		// A fresh page with no district chosen shows the message, while the shared page, with
		// district 1 selected, zooms to that district.
		Assert.Equal("MessageBox: No Shapes in District\n", Capture(() => PluginHost.Run(new MainPage(), "click Zoom To District")));
		Assert.Equal("38.25,-77.75\n10\n", Run("select cmbDistrict 1", "click Zoom To District", "show MyXamlMainMap.Center", "show MyXamlMainMap.ZoomLevel"));
	}

	[Fact]
	public void RegionHoverShowsItsDistrictAndData()
	{
		string show = "show viewModelBase.districtPlan.currentDistrict";
		Assert.Equal("2\n  RegionDataDTO: name=Name, value=Cedar County\n  RegionDataDTO: name=Population, value=90000\n  RegionDataDTO: name=District, value=2\n", Run("hover County3", show, "show lbx_RegionDataList.ItemsSource"));
		// With data frozen, hovering still updates currentDistrict, here to Unassigned, while the
		// first data row still names Cedar County. Remove(58) keeps the 11-character district line
		// and that 47-character row, and the second F unfreezes the data.
		Assert.Equal("Unassigned\n  RegionDataDTO: name=Name, value=Cedar County\n", Run("key LayoutRoot F", "hover County4", "key LayoutRoot F", show, "show lbx_RegionDataList.ItemsSource").Remove(58));
		// District regions sit on layer 0, which has no region 3 for the service, so the error
		// reaches the user while currentDistrict still becomes 3.
		Assert.Equal("MessageBox: Could not get the region's data. Region 3 of layer 0 is unknown.\n3\n", Run("hover District3", show));
	}

	[Fact]
	public void HiddenMenuShowsAgainAtItsWidth()
	{
		var columns = (List<ColumnDefinition>)PluginHost.Value(root, "ApplicationMapSpace.ColumnDefinitions");
		Run("set viewModelBase.isLeftMenuVisible False", "set viewModelBase.isRightMenuVisible False");
		Assert.Equal(0, columns[0].Width.Value + columns[4].Width.Value);
		Run("set viewModelBase.isLeftMenuVisible True", "set viewModelBase.isRightMenuVisible True");
		// Columns 0 and 4 hold the menus: hidden, they are 0 wide; shown again, they regain their
		// saved widths, 500 together.
		Assert.Equal(500, columns[0].Width.Value + columns[4].Width.Value);
	}

	[Fact]
	public void RenumberDialogOpens()
	{
		// Only showing the dialog prints; setting the flag back to False prints nothing.
		Assert.Equal("Shown: Renumber Districts\n", Run("set viewModelBase.isDistrictRenumberDialogActive True", "set viewModelBase.isDistrictRenumberDialogActive False"));
	}

	[Fact]
	public void DialogsHandleTheirButtons()
	{
		var correction = new xAddressLocationCorrection { addressID = 7, location = new Location(38.1, -77.2), layerID = 1, regionID = 3 };
		AddressCorrectionEventArgs sent = null;
		AddressCorrectionEventHandler handler = (sender, e) => sent = e;
		xAddressLocationCorrection.AddressCorrection += handler;
		PluginHost.Run(correction, "click OK");
		// The static handler is removed again so that later tests do not keep filling sent.
		xAddressLocationCorrection.AddressCorrection -= handler;
		Assert.Equal("7 38.1 -77.2 1 3 Collapsed", string.Join(" ", sent.addressID, sent.latitude, sent.longitude, sent.layerID, sent.regionID, correction.Visibility));
		var viewModel = new ViewModelBase();
		PluginHost.Run(new xFileSaveAs { DataContext = viewModel }, "type txtBx_districtPlanFileName plan 2");
		// Typing into the save-as box reaches districtPlanFileName through the dialog's
		// DataContext.
		Assert.Equal("plan 2", viewModel.districtPlanFileName);
		Assert.Equal("Closed: Non-Contiguous District\n", Capture(() => PluginHost.Run(new xDistrictNonContiguous(), "click Cancel")));
	}
}
