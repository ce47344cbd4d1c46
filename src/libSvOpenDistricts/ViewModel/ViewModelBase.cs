// The view model behind the main page: the district plan from the data service, the map's state, the menus and the modes.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.ViewModel
{
	/// <summary>
	/// Handlers get one argument object that holds a message for the user and the exception a
	/// service call reported.
	/// </summary>
	public delegate void NotifyUserEventHandler(NotifyUserEventHandlerArgs args);

	public class NotifyUserEventHandlerArgs : EventArgs
	{
		public NotifyUserEventHandlerArgs(string message, Exception ex)
		{
			this.message = message;
			this.ex = ex;
		}

		public string message { get; private set; }
		public Exception ex { get; private set; }
	}

	// Shows the district summaries in the data grid.
	public class DataGridManager
	{
		/// <summary>
		/// Binding the grid once to the plan's observable districts collection is enough, because
		/// districts that DistrictPlan.Load adds later show up without binding again.
		/// </summary>
		public DataGridManager(DataGrid dataGrid, ObservableCollection<District> districts)
		{
			dataGrid.ItemsSource = districts;
		}
	}

	/// <summary>
	/// Every bindable property is written through Set or SetMenuVisible, which raise
	/// PropertyChanged only on a real change. The plan and the region data arrive later, through
	/// service callbacks started in Initialize.
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged
	{
		/// <summary>
		/// Because the event is static, one subscription hears failures from every ViewModelBase.
		/// With no subscriber, the null-conditional call drops the error.
		/// </summary>
		public static event NotifyUserEventHandler NotifyUser;
		public event PropertyChangedEventHandler PropertyChanged;

		private bool bingVisible = true, openStreetMapsVisible, districtRenumberDialogActive, freezeData, easyClickMode, leftMenuVisible = true, rightMenuVisible = true;
		private double zoomLevel, savedLeftMenuColumnWidth, savedRightMenuColumnWidth;
		private Location mouseLatLon;
		private string planFileName;

		public DistrictPlan districtPlan { get; } = new DistrictPlan();
		public DataGridManager dataGridManager { get; private set; }
		public RegionLayer districtMapLayer { get; private set; }
		public ObservableCollection<RegionDataDTO> regionDataList { get; } = new ObservableCollection<RegionDataDTO>();
		// display options of the region fill and labels: the controls' bindings are not in this front end
		public object regionFill { get; } = new object();
		public object regionLabel { get; } = new object();

		public bool isBingVisible { get => bingVisible; set => Set(ref bingVisible, value); }
		public bool isOpenStreetMapsVisible { get => openStreetMapsVisible; set => Set(ref openStreetMapsVisible, value); }
		public bool isDistrictRenumberDialogActive { get => districtRenumberDialogActive; set => Set(ref districtRenumberDialogActive, value); }
		public bool isFreezeData { get => freezeData; set => Set(ref freezeData, value); }
		public bool isEasyClickMode { get => easyClickMode; set => Set(ref easyClickMode, value); }
		public double mapZoomLevel { get => zoomLevel; set => Set(ref zoomLevel, value); }
		public Location mapMouseLatLon { get => mouseLatLon; set => Set(ref mouseLatLon, value); }
		public string districtPlanFileName { get => planFileName; set => Set(ref planFileName, value); }

		// a hidden menu's width is 0; the page saves the shown width before it hides
		public bool isLeftMenuVisible { get => leftMenuVisible; set => SetMenuVisible(ref leftMenuVisible, value, "Left"); }
		public bool isRightMenuVisible { get => rightMenuVisible; set => SetMenuVisible(ref rightMenuVisible, value, "Right"); }
		/// <summary>
		/// The setter stores the width even while the menu is hidden. For example, with 250 saved,
		/// the getter returns 0 while the menu is hidden and 250 again once it is shown.
		/// </summary>
		public double leftMenuColumnWidth { get => leftMenuVisible ? savedLeftMenuColumnWidth : 0; set => savedLeftMenuColumnWidth = value; }
		public double rightMenuColumnWidth { get => rightMenuVisible ? savedRightMenuColumnWidth : 0; set => savedRightMenuColumnWidth = value; }

		///////////////////////////////////////////////////
		public void Initialize(Map map, Panel childWindowPanel, DataGrid dataGrid, string bindingName)
		{
			var serviceDAL = new ServiceDAL(bindingName);
			// The handler is attached on the ServiceDAL type, not on this serviceDAL instance, so
			// each Initialize call adds one more subscription.
			ServiceDAL.RegionDataReceived += OnRegionDataReceived;
			dataGridManager = new DataGridManager(dataGrid, districtPlan.districts);
			// On error the user is notified and nothing is drawn; otherwise the regions go to
			// ShowPlan together with the map passed in.
			serviceDAL.GetPlanRegions((sender, e) =>
			{
				if (e.Error != null) NotifyUser?.Invoke(new NotifyUserEventHandlerArgs("Could not get the plan's regions.", e.Error));
				else ShowPlan(map, e.Result);
			});
		}

		/// <summary>
		/// Load must run first, because the district layer below is built from the districts it
		/// adds. Each layerID gets one RegionLayer named after its first region. The district layer
		/// uses ID 0 and goes onto the map after all the region layers.
		/// </summary>
		private void ShowPlan(Map map, ObservableCollection<RegionDTO> regions)
		{
			districtPlan.Load(regions);
			foreach (var layerRegions in regions.GroupBy(r => r.layerID))
			{
				var layer = new RegionLayer(layerRegions.First().layerName, layerRegions.Key);
				foreach (RegionDTO region in layerRegions) layer.Children.Add(new Region(layer, region.regionID));
				map.Children.Add(layer);
			}
			districtMapLayer = new RegionLayer("District", 0);
			foreach (District district in districtPlan.districts) districtMapLayer.Children.Add(new Region(districtMapLayer, district.districtID));
			map.Children.Add(districtMapLayer);
		}

		/// <summary>
		/// On error the previous rows stay. On success the same collection is cleared and refilled
		/// rather than replaced, so anything bound to regionDataList keeps working.
		/// </summary>
		private void OnRegionDataReceived(object sender, ServiceCompletedEventArgs<ObservableCollection<RegionDataDTO>> e)
		{
			if (e.Error != null)
			{
				NotifyUser?.Invoke(new NotifyUserEventHandlerArgs("Could not get the region's data.", e.Error));
				return;
			}
			regionDataList.Clear();
			foreach (RegionDataDTO row in e.Result) regionDataList.Add(row);
		}

		///////////////////////////////////////////////////
		public void OnMapViewChangeStart(Map map)
		{
			// nothing to do until the view settles
		}

		public void OnMapViewChangeEnd(Map map)
		{
			// The zoom level is taken only once a view change ends, and Set raises nothing if the
			// level is unchanged.
			mapZoomLevel = map.ZoomLevel;
		}

		public void attemptToggleEasyClickMode()
		{
			isEasyClickMode = !isEasyClickMode;
		}

		public void attemptToggleFreezeDataMode()
		{
			isFreezeData = !isFreezeData;
		}

		///////////////////////////////////////////////////
		private void SetMenuVisible(ref bool menuVisible, bool value, string side)
		{
			if (menuVisible == value) return;
			// The save name is not a property of this class. It is raised while the flag still
			// says visible, so handlers can read the shown width before the getter starts
			// returning 0.
			if (!value) OnPropertyChanged("save" + side + "MenuColumnWidth");
			menuVisible = value;
			// Only the visibility name is raised; no change is raised for the column width
			// properties themselves.
			OnPropertyChanged("is" + side + "MenuVisible");
		}

		private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// The static object.Equals also copes with a null field, so setting mapMouseLatLon or
			// districtPlanFileName from null to null raises nothing.
			if (Equals(field, value)) return;
			field = value;
			// CallerMemberName supplies the calling property's name, for example isFreezeData, so
			// the raised name matches that property.
			OnPropertyChanged(propertyName);
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
