/*
 * Hosts the main map page. On load it builds a service data layer and a shared view model, binds
 * the page's panels, grid and child windows to that view model, and then wires events, the
 * property-change listener, the dialogs and an optional street tile layer, in that order. User
 * actions mostly flip a view-model flag or call into it. The page reacts to the view model's
 * PropertyChanged notifications by swapping map modes, adding or removing the tile layer, opening
 * the renumber dialog and resizing the side menu columns. Address searches use a lazily built
 * geocoding client that drops a pin and zooms, while district buttons zoom to bounding boxes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.libSvOpenDistricts.ViewModel;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.Geocode;
using PelvoZa.libSvOpenDistricts.MapTileLayers;
using PelvoZa.libSvOpenDistricts.DataService;

using PelvoZa.libSvUtilities.Logging;

namespace PelvoZa.SilverlightOpenDistricts
{
    public partial class MainPage : UserControl
    {
        private const int ICON_SIZE_SMALL = 5;
        private const int ICON_SIZE_LARGE = 10;


        private const int SHOW_ADDRESS_ZOOM_LEVEL = 10;
        /// <summary>
        /// Upper bound for the zoom chosen by MapZoomToShape, so zooming to a shape never goes
        /// closer than level 14 even for very small shapes.
        /// </summary>
        private const int SHOW_EDGE_ZOOM_LEVEL = 14;
        /// <summary>
        /// Keys checked in LayoutRoot_KeyUp; each one asks the view model to toggle a mode rather
        /// than toggling it directly.
        /// </summary>
        private const Key EASY_CLICK_KEY = Key.Z;
        private const Key DATA_FREEZE_KEY = Key.F;
        // Constants
        public const double GEOCODE_ZOOM_LEVEL = 17;

        //// Dialog Window Decalarations
        private xDistrictNonContiguous districtNonContiguousDlg = new xDistrictNonContiguous();
        /// <summary>
        /// Stays null until the view model first raises isDistrictRenumberDialogActive as true; a
        /// fresh dialog is built each time.
        /// </summary>
        private DistrictRenumberDialog districtRenumberDlg = null;
        private xFilePrint filePrintChildWindow = new xFilePrint();
        private xConfigurationManagement configWindow = new xConfigurationManagement();
        private xHelpAbout helpAboutWindow = new xHelpAbout();
        private xPrintMap printMapChildWindow = new xPrintMap();

        // Popup/Slide Window Declarations
        private xFind findPopUp = new xFind();


        /// <summary>
        /// Holds the map mode swapped out by the last onToggleBingVisibility call, so the next
        /// toggle can restore it.
        /// </summary>
        private MapMode previousMode = null;
        private MapMode mercatorMode = new MercatorMode();

        // Open Streets Maps
        public MapTileLayer openStreetMapsTileLayer;

        //Data service API
        private ServiceDAL serviceDAL = null;


        /// <summary>
        /// The single view model shared by every binding, dialog and handler on this page; all of
        /// them see the same state.
        /// </summary>
        private ViewModelBase viewModelBase = new ViewModelBase();

        /// <summary>
        /// Setup that needs the named XAML elements and the service is deferred to the Loaded event
        /// rather than done here.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        /// <summary>
        /// Runs the startup chain. Events, listener, dialogs and tiles are wired only when
        /// InitializeViewModel reports success, so a failed service setup leaves the page unbound
        /// instead of half wired.
        /// </summary>
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (InitializeViewModel())
                {
                    InitializeEvents();
                    InitializePropertyChangedListener();
                    InitializeDiaglogs();
                    InitializeOpenStreetMaps();
                }
            }
            catch( Exception ex )
            {
                // InitializeViewModel catches and logs its own errors, so this message box covers
                // exceptions from the later wiring steps.
                MessageBox.Show( "Failed to properly initialize. Possible cause is connection failure to data." + ex.Message, "Failed Initialization", MessageBoxButton.OK );
            }

        }

        ///////////////////////////////////////////////////
        private void InitializeDiaglogs()
        {

            // The child windows are hosted as children of the stack panel; their DataContext was
            // already set inside InitializeViewModel before they are added here.
            ChildwindowStackpanel.Children.Add( filePrintChildWindow );
            ChildwindowStackpanel.Children.Add( printMapChildWindow );
            ChildwindowStackpanel.Children.Add( configWindow );
            ChildwindowStackpanel.Children.Add( helpAboutWindow );
            ChildwindowStackpanel.Children.Add( findPopUp );
        }

        /////////////////////////////////////////////////////
        private void InitializeDiaglogDataContext()
        {
            // The find popup is not in this list, so it keeps whatever DataContext it inherits
            // from its parent.
            filePrintChildWindow.DataContext = viewModelBase;
            printMapChildWindow.DataContext = viewModelBase;
            configWindow.DataContext = viewModelBase;
            helpAboutWindow.DataContext = viewModelBase;
        }
        /////////////////////////////////////////////////////
        private void InitializeDistrictRenumberDiaglog()
        {
            // Called from OnPropertyChangedHandler each time the flag turns true; the dialog
            // shares the page's view model so its edits land in the same district plan.
            districtRenumberDlg = new DistrictRenumberDialog();
            districtRenumberDlg.DataContext = viewModelBase;
            districtRenumberDlg.Show();
            districtRenumberDlg.Closed += new EventHandler( onDistrictRenumberDiaglogClosedEventHandler );
        }
        //////////////////////////////////////////////////////
        private void onDistrictRenumberDiaglogClosedEventHandler( object sender, EventArgs e )
        {
            DistrictRenumberDialog dialog = (DistrictRenumberDialog) sender;
            // Delegates compare by target and method, so this new delegate removes the one added
            // at open time and detaches the closed dialog from this page.
            dialog.Closed -= new EventHandler( onDistrictRenumberDiaglogClosedEventHandler );
        }
        ///////////////////////////////////////////////////
        private void InitializeOpenStreetMaps()
        {
            // The layer is only built here; it joins the map when isOpenStreetMapsVisible turns
            // true. The property listener is already attached by this point in MainPage_Loaded.
            openStreetMapsTileLayer = new MapTileLayer();
            openStreetMapsTileLayer.TileSources.Add( new OpenStreetMapsTileSource() );
            viewModelBase.isOpenStreetMapsVisible = false;
        }
        ///////////////////////////////////////////////////
        public void onToggleOpenStreetMapsVisibility()
        {
            if( viewModelBase.isOpenStreetMapsVisible )
            {
                // Inserting at index 0 puts the tiles beneath every other map child, so district
                // shapes and pins stay drawn on top.
                MyXamlMainMap.Children.Insert( 0, openStreetMapsTileLayer );
            }
            else
            {
                MyXamlMainMap.Children.Remove( openStreetMapsTileLayer );
            }
        }
        //////////////////////////////////////////////////
        private void btn_FindPopup_Click( object sender, RoutedEventArgs e )
        {
            findPopUp.Visibility = Visibility.Visible;
        }

        private void MyMap_MouseClick(object sender, MapMouseEventArgs e)
        {
            Map map = (Map)sender;
            // Converts the clicked pixel in the map viewport to latitude and longitude before
            // storing it in the view model.
            Location loc = map.ViewportPointToLocation(e.ViewportPoint);
            viewModelBase.mapMouseLatLon = loc;
        }


        private void MyMap_MouseDoubleClick(object sender, MapMouseEventArgs e)
        {
            Map map = (Map)sender;
            Location loc = map.ViewportPointToLocation(e.ViewportPoint);
            viewModelBase.mapMouseLatLon = loc;
            // Marking the double-click handled stops the map's default double-click zoom, so it
            // only records the location like a single click.
            e.Handled = true;

        }




        private void MyMap_ViewChangeStart(object sender, MapEventArgs e)
        {
            Map map = (Map)sender;
            viewModelBase.OnMapViewChangeStart(map);
        }

        private void MyMap_ViewChangeEnd(object sender, MapEventArgs e)
        {
            Map map = (Map)sender;
            viewModelBase.OnMapViewChangeEnd(map);
            // After each pan or zoom ends, the mini map is re-centred on the main map so the two
            // stay aligned.
            MyMiniMap.Center = MyXamlMainMap.Center;

        }

        private void LayoutRoot_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == EASY_CLICK_KEY)
            {
                // Whether the mode actually changes is decided inside the view model's attempt
                // method, not here.
                viewModelBase.attemptToggleEasyClickMode();
            }
            else if (e.Key == DATA_FREEZE_KEY)
            {
                viewModelBase.attemptToggleFreezeDataMode();
            }
        }



        private void btn_ToggleShowBing_Click(object sender, RoutedEventArgs e)
        {
            // These buttons only flip the view-model flag; the visible change happens in
            // OnPropertyChangedHandler when the flag's change notification arrives.
            viewModelBase.isBingVisible = !viewModelBase.isBingVisible;
        }

        private void btn_ToggleShowOpenStreetMaps_Click(object sender, RoutedEventArgs e)
        {
            viewModelBase.isOpenStreetMapsVisible = !viewModelBase.isOpenStreetMapsVisible;
        }

        private void btn_GoToFullScreen_Click(object sender, RoutedEventArgs e)
        {
            // Silverlight only honours full-screen requests made from a user action such as this
            // click. The label below reads the resulting state back rather than assuming the
            // toggle took effect.
            Application.Current.Host.Content.IsFullScreen = !Application.Current.Host.Content.IsFullScreen;

            if (Application.Current.Host.Content.IsFullScreen)
            {
                btn_FullScreen.Content = "Exit Full Screen";
            }
            else
            {
                btn_FullScreen.Content = "Full Screen";
            }

        }

        private void btn_Home_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri( "http://www.districts.example", UriKind.Absolute );
            // Navigates the current browser window away from the application; the other link
            // buttons pass "_blank" to open a new window instead.
            HtmlPage.Window.Navigate( uri );
        }


        private void btn_HelpQuickStart_Click( object sender, RoutedEventArgs e )
        {

            var uri = new Uri( "http://files.districts.example/help/MyDistrictBuilder_Quick_Start.pdf" );
            HtmlPage.Window.Navigate( uri, "_blank" );
        }

        private void btn_HelpTutorial_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri( "http://files.districts.example/help/MyDistrictBuilder_Tutorial.pdf" );
            HtmlPage.Window.Navigate( uri, "_blank" );
        }

        private void btn_HelpTutorialVideos_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri( "http://www.youtube.com/user/ExampleDistricts#p/c/PLAYLIST_ID" );
            HtmlPage.Window.Navigate( uri, "_blank" );

        }

        private void btn_HelpGlossary_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri("http://files.districts.example/help/MyDistrictBuilder_Glossary.pdf");
            HtmlPage.Window.Navigate(uri, "_blank");
        }

        private void btn_Email_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri( "mailto:help@districts.example" );

            HtmlPage.Window.Navigate( uri, "_blank" );
        }

        private void btn_Facebook_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri( "http://www.facebook.com/ExampleDistricts" );

            HtmlPage.Window.Navigate( uri, "_blank" );
        }

        private void btn_Twitter_Click( object sender, RoutedEventArgs e )
        {
            var uri = new Uri( "http://twitter.com/ExampleDistricts#" );

            HtmlPage.Window.Navigate( uri, "_blank" );

        }

        private void btn_YouTube_Click( object sender, RoutedEventArgs e )
        {

            var uri = new Uri("http://www.youtube.com/user/ExampleDistricts");

            HtmlPage.Window.Navigate(uri, "_blank");
        }

        private void btn_MassDataReport_Click( object sender, RoutedEventArgs e )
        {
            // A relative URI, resolved against the page hosting the application.
            var uri = new Uri("MyDistrictBuilderMassDataReport.html", UriKind.Relative);

            HtmlPage.Window.Navigate(uri, "_blank");
        }

        public void onToggleBingVisibility()
        {
            // Swaps modes. The current mode is saved, the map gets either the previously saved
            // mode (showing) or a plain Mercator mode with no imagery (hiding), and the saved slot
            // then holds the mode just replaced. Hiding then showing therefore restores the
            // original imagery mode.
            var m = MyXamlMainMap.Mode;

            if (viewModelBase.isBingVisible)
            {
                MyXamlMainMap.Mode = previousMode;
            }
            else
            {
                MyXamlMainMap.Mode = new MercatorMode();
            }
            previousMode = m;
        }


        private string GetParam( string p )
        {
            // When the application resources have no WCFServiceBinidingName entry, the fixed
            // relative binding name is returned; otherwise the resource named by p is read and
            // turned into a string.
            return (Application.Current.Resources["WCFServiceBinidingName"] == null) ? "BasicHttpBindingRelativeBinding" : Application.Current.Resources[p].ToString();
        }

        private bool InitializeViewModel()
        {
            try
            {
                // The same binding name configures both the service data layer and the view model.
                string serviceBindingName = GetParam( "WCFServiceBinidingName" );
                serviceDAL = new ServiceDAL( serviceBindingName );
                // The view model receives the map, the child window panel and the summary grid
                // before any binding below reads its members such as dataGridManager, regionFill
                // or districtPlan.
                viewModelBase.Initialize( MyXamlMainMap, ChildwindowStackpanel, DataGridForDistrictSummaries, serviceBindingName );
                DataGridBorder.DataContext = viewModelBase;
                DataGridControlPanel.DataContext = viewModelBase.dataGridManager;
                DataGridForDistrictSummaries.DataContext = viewModelBase.dataGridManager;

                RegionShadingControl.DataContext = viewModelBase.regionFill;
                RegionLabelControl.DataContext = viewModelBase.regionLabel;
                LayoutRoot.DataContext = viewModelBase;
                lbx_RegionDataList.ItemsSource = viewModelBase.regionDataList;
                cmbDistrict.ItemsSource = viewModelBase.districtPlan.districts;
                DistrictMapLayerDisplayControl.DataContext = viewModelBase.districtMapLayer;
                DistrictMapLayerDisplayIDLabelControl.DataContext = viewModelBase.districtMapLayer;
                DistrictMapLayerFillControl.DataContext = viewModelBase.districtPlan.districtFill;
                DistrictMapLayerPopDevLabelControl.DataContext = viewModelBase.districtPlan.districtLabel;
                DistrictMapLayerFillPopDevControl.DataContext = viewModelBase.districtPlan.districtFill;
                DistrictMapLayerFillPopDevText.DataContext = viewModelBase.districtPlan.districtFill;
                // The constructed object is not kept; the opacity control on the next line binds
                // to the static districtColorsInstance, read right after this constructor runs.
                new DistrictColors( "PREDEFINED" );

                DistrictMapLayerOpacityControl.DataContext = DistrictColors.districtColorsInstance;

                // Dialog contexts are set here, before InitializeDiaglogs adds those windows to
                // the panel.
                InitializeDiaglogDataContext();
                return true;
            }
            catch ( Exception ex )
            {
                // Any failure is logged and reported as false, and MainPage_Loaded then skips the
                // remaining setup.
                Log.HandleInternalError( "Problem initializing the view model " + ex.Message );
                return false;
            }

        }

        /////////////////////////////////////////////////////
        private void MapZoomToPoint(Location loc, double zoomLevel)
        {
            // Centres the map on the location and applies the zoom level in one call.
            MyXamlMainMap.SetView(loc, zoomLevel);
        }


        /// <summary>
        /// Created on first use with the main map, so the pin layer exists only once a geocode has
        /// succeeded.
        /// </summary>
        private MapGeocodeLayer GeocodeLayer
        {
            get
            {
                if (null == geocodeLayer)
                {
                    geocodeLayer = new MapGeocodeLayer(MyXamlMainMap);
                }

                return geocodeLayer;
            }
        }
        /////////////////////////////////////////////////////
        private void MapZoomToShape(PelvoZa.ServiceConn.DistrBldrSvcRef.BoundingBoxDTO shapeBoundingBox)
        {
            //// Compute distance between map edges
            double currZoom = viewModelBase.mapZoomLevel;
            double mapTopLat = MyXamlMainMap.BoundingRectangle.Northwest.Latitude;
            double mapBottomLat = MyXamlMainMap.BoundingRectangle.Southeast.Latitude;
            double mapHeight = mapTopLat - mapBottomLat;

            //Adding a Fudge to get more context
            double shapeHeight = (shapeBoundingBox.northWest.latitude - shapeBoundingBox.southEast.latitude) * 1.5;


            // http://www.microsoft.com/silverlight/resources/contentdelivery.aspx?type=samples/4#Bing_Map_Zoom_Levels
            double newZoom = 20; // Max zoom level
            // Picks the zoom from the padded height in degrees of latitude; each threshold roughly
            // doubles as the level drops by one. For a box from 40.00 to 40.02, the height is 0.02
            // times 1.5, which is 0.03. That is below 0.0384, so level 14 is chosen.
            if (shapeHeight < 0.0048) newZoom = GEOCODE_ZOOM_LEVEL;
            else if (shapeHeight < 0.0096) newZoom = 16;
            else if (shapeHeight < 0.0192) newZoom = 15;
            else if (shapeHeight < 0.0384) newZoom = 14;
            else if (shapeHeight < 0.1536) newZoom = 13;
            else if (shapeHeight < 0.3072) newZoom = 12;
            else if (shapeHeight < 0.75) newZoom = 11;
            else if (shapeHeight < 1.1) newZoom = 10;
            else if (shapeHeight < 2) newZoom = 9;
            else if (shapeHeight < 4) newZoom = 8;
            else if (shapeHeight < 8) newZoom = 7;
            else if (shapeHeight < 11) newZoom = 6;
            else newZoom = 5;

            // Every choice above 14 (levels 15 to 17) is lowered to 14. For example, a 0.001
            // degree box pads to 0.0015, first maps to 17, then ends at 14.
            if ( newZoom > SHOW_EDGE_ZOOM_LEVEL ) newZoom = SHOW_EDGE_ZOOM_LEVEL;

            //Calcuate Center Lat/Lon
            var locLatLong = new Location( ( shapeBoundingBox.northWest.latitude - shapeBoundingBox.southEast.latitude ) / 2 + shapeBoundingBox.southEast.latitude, ( shapeBoundingBox.northWest.longitude - shapeBoundingBox.southEast.longitude ) / 2 + shapeBoundingBox.southEast.longitude );

            // The centre is the midpoint of both axes. For example, a north-west corner at (41,
            // -75) and a south-east corner at (40, -74) give (40.5, -74.5).
            MyXamlMainMap.SetView( locLatLong, newZoom );


        }


        //////////////////////////////////
        private void btn_DistrictSelect_Click(object sender, RoutedEventArgs e)
        {

            // Each district button carries its District in Tag, and only its districtID is passed
            // on to the plan.
            int val = ((District)((Button)sender).Tag).districtID;
            viewModelBase.districtPlan.SetActiveDistrict( val );

        }


        private void btn_DistrictSubshape_Click( object sender, RoutedEventArgs e )
        {

            // Sub-shape buttons carry their metadata in Tag; the page zooms to that part's own
            // bounding box rather than the whole district.
            var districtSubShape = ( DistrictSubShapeMetadata )( ( Button )sender ).Tag;
            MapZoomToShape( districtSubShape.boundingBox );

        }


        private void cmbDistrict_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo box lists the plan's districts, so its selected item is cast back to
            // District to read its ID.
            viewModelBase.districtPlan.SetActiveDistrict(((District)cmbDistrict.SelectedItem).districtID);
        }

        private void btn_DistrictExtent_Click(object sender, RoutedEventArgs e)
        {

            var districtBoundingBox = viewModelBase.districtPlan.selectedDistrictBoundingBox;
            // A null bounding box means the selected district has no shapes; the user is told and
            // the map view is left unchanged.
            if (null == districtBoundingBox)
            {
                MessageBox.Show("No Shapes in District");
                return;
            }

            MapZoomToShape( districtBoundingBox );

        }

        public void OnPropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Dispatch is by property-name string, so these literals must match the names the view
            // model raises exactly.
            if (e.PropertyName == "isBingVisible")
            {
                onToggleBingVisibility();
            }
            else if (e.PropertyName == "isOpenStreetMapsVisible")
            {
                onToggleOpenStreetMapsVisibility();
            }
            else if ( e.PropertyName == "isDistrictRenumberDialogActive" )
            {
                // Only the change to true opens a dialog; a change to false is ignored here.
                if( viewModelBase.isDistrictRenumberDialogActive ) InitializeDistrictRenumberDiaglog();
            }
            else if (e.PropertyName == "isLeftMenuVisible")
            {
                onLeftMenuChange();
            }
            else if (e.PropertyName == "isRightMenuVisible")
            {
                onRightMenuChange();
            }
            else if (e.PropertyName == "saveRightMenuColumnWidth")
            {
                // The save notifications copy the current grid column widths back into the view
                // model, the reverse of the menu-change handlers above.
                onSaveRightMenuColumnWidth();
            }
            else if (e.PropertyName == "saveLeftMenuColumnWidth")
            {
                onSaveLeftMenuColumnWidth();
            } 
        }

        // Additional Page Event Binding
        #region GeocodeLayer

        /// <summary>
        /// address geocode.
        /// </summary>
        /// <param name="address">address.</param>
        public void GeocodeAddress(string address )
        {
            // An empty address sends no request and leaves the counter unchanged.
            if (address.Length > 0)
            {
                var request = new PelvoZa.ServiceConn.BingGeocodeService.GeocodeRequest();
                request.Culture = MyXamlMainMap.Culture;
                request.Query = address;
                request.ExecutionOptions = new PelvoZa.ServiceConn.BingGeocodeService.ExecutionOptions();
                // Asks the service to report problems in its response instead of raising faults.
                request.ExecutionOptions.SuppressFaults = true;
                request.Options = new PelvoZa.ServiceConn.BingGeocodeService.GeocodeOptions();
                request.Options.Filters = new System.Collections.ObjectModel.ObservableCollection<PelvoZa.ServiceConn.BingGeocodeService.FilterBase>();

                PelvoZa.ServiceConn.BingGeocodeService.ConfidenceFilter filter = new PelvoZa.ServiceConn.BingGeocodeService.ConfidenceFilter();
                // Results below medium confidence are filtered out by the service, so a vague
                // query can come back with zero results.
                filter.MinimumConfidence = PelvoZa.ServiceConn.BingGeocodeService.Confidence.Medium;

                request.Options.Filters.Add(filter);

                // The counter rises before the asynchronous call and falls in
                // client_GeocodeCompleted.
                geocodesInProgress++;

                // Make the geocode request.
                MyXamlMainMap.CredentialsProvider.GetCredentials((credentials) =>
                {
                    request.Credentials = new PelvoZa.ServiceConn.BingGeocodeService.Credentials();
                    request.Credentials.ApplicationId = credentials.ApplicationId;
                    request.Credentials.Token = credentials.Token;

                    GeocodeClient.GeocodeAsync(request, address);
                });
            }
        }

        #endregion

        #region Geocoding

        private void client_GeocodeCompleted(object sender, PelvoZa.ServiceConn.BingGeocodeService.GeocodeCompletedEventArgs e)
        {
            // Decremented first, so every completion is counted, including errors and empty
            // results.
            geocodesInProgress--;
            if (e.Error != null)
            {
                lbl_findStatus.Content = "Address search failed: " + e.Error.Message;
                return;
            }
            if (e.Result.Results.Count == 0)
            {
                // UserState is the address passed to GeocodeAsync, echoed back to the user.
                lbl_findStatus.Content = "Address not found: " + e.UserState;
                return;
            }
            // Only the first location of the first result is used; a pin is dropped there and the
            // map zooms to GEOCODE_ZOOM_LEVEL.
            var found = e.Result.Results[0].Locations[0];
            var location = new Location(found.Latitude, found.Longitude);
            lbl_findStatus.Content = "";
            GeocodeLayer.AddPin(location);
            MapZoomToPoint(location, GEOCODE_ZOOM_LEVEL);
        }

        private PelvoZa.ServiceConn.BingGeocodeService.GeocodeServiceClient GeocodeClient
        {
            get
            {
                if (null == geocodeClient)
                {
                    // The geocode endpoint uses the same scheme as the hosting page, with
                    // transport security when that page is HTTPS.
                    bool useHttps = (HtmlPage.Document.DocumentUri.Scheme.Equals(Uri.UriSchemeHttps));
                    BasicHttpBinding binding = useHttps ? new BasicHttpBinding(BasicHttpSecurityMode.Transport) : new BasicHttpBinding(BasicHttpSecurityMode.None);
                    UriBuilder builder = new UriBuilder("http://dev.virtualearth.net/webservices/v1/GeocodeService/GeocodeService.svc");

                    if (useHttps)
                    {
                        builder.Scheme = Uri.UriSchemeHttps;
                        // Changing the scheme on the builder keeps the HTTP port, so -1 clears it
                        // and the URI falls back to the scheme's default port.
                        builder.Port = -1;  // Set back to default
                    }

                    geocodeClient = new PelvoZa.ServiceConn.BingGeocodeService.GeocodeServiceClient(binding, new EndpointAddress(builder.Uri));
                    // The completion handler is attached once when the client is created, and this
                    // one client serves every later request.
                    geocodeClient.GeocodeCompleted += new EventHandler<PelvoZa.ServiceConn.BingGeocodeService.GeocodeCompletedEventArgs>(client_GeocodeCompleted);
                }

                return geocodeClient;
            }
        }

        #endregion


        /// <summary>
        /// Count of geocode requests sent and not yet completed.
        /// </summary>
        private int geocodesInProgress;
        /// <summary>
        /// Backing fields for the lazily created GeocodeLayer and GeocodeClient properties.
        /// </summary>
        private PelvoZa.libSvOpenDistricts.Geocode.MapGeocodeLayer geocodeLayer;
        private PelvoZa.ServiceConn.BingGeocodeService.GeocodeServiceClient geocodeClient;


        private void InitializePropertyChangedListener()
        {
            // Attached after the events but before the dialogs and tile layer are set up, so flag
            // changes made during those later steps already reach OnPropertyChangedHandler.
            viewModelBase.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChangedHandler);
        }
        public void InitializeEvents()
        {
            InitializeNotifyUserEvent();
            InitializeRegionEvents();
        }
        public void InitializeNotifyUserEvent()
        {
            // NotifyUser is a static event, so any view-model code can raise it without a
            // reference to this page.
            ViewModelBase.NotifyUser += new NotifyUserEventHandler(onNotifyUser);
        }
        public void onNotifyUser(NotifyUserEventHandlerArgs args)
        {
            string msg = args.message;
            // When an exception is attached, its message is appended after the notification text.
            if (args.ex != null)
                msg += " " + args.ex.Message;

            MessageBox.Show(msg);
            return;
        }

        public void InitializeRegionEvents()
        {
            // These are static events on Region, so one subscription covers every region on every
            // layer, and the sender identifies the region.
            PelvoZa.libSvOpenDistricts.MapShapes.Region.RegionMouseEnter += new RegionMouseEnterEventHandler(RegionMouseEnterHandler);
            PelvoZa.libSvOpenDistricts.MapShapes.Region.RegionMouseLeave += new RegionMouseLeaveEventHander(RegionMouseLeaveHandler);
            PelvoZa.libSvOpenDistricts.MapShapes.Region.RegionMouseLeftButtonUp += new RegionMouseLeftButtonUpEventHandler(RegionMouseLeftButtonUpHandler);

        }

        public void RegionMouseLeaveHandler(object sender, System.EventArgs e)
        {
        }

        public void RegionMouseEnterHandler(object sender, System.EventArgs e)
        {
            // For Data Display
            var region = (PelvoZa.libSvOpenDistricts.MapShapes.Region)sender;

            // On the layer named District the region ID is itself the district; on any other layer
            // the plan looks up which district holds that region.
            if (region.layer.layerName == "District")
            {
                viewModelBase.districtPlan.currentDistrict = region.regionID.ToString();
            }
            else
            {
                viewModelBase.districtPlan.currentDistrict = viewModelBase.districtPlan.GetDistrictFromRegionID(region.layer.layerID, region.regionID);
            }


            // While data is frozen the hovered district still updates, but no new region data is
            // requested from the service.
            if (!viewModelBase.isFreezeData)
            {
                serviceDAL.GetRegionData(region.layer.layerID, region.regionID);

            }

        }

        public void RegionMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {

            var region = (PelvoZa.libSvOpenDistricts.MapShapes.Region)sender;
        }


        public void onRightMenuChange()
        {
            // Column 4 of the map grid holds the right menu and column 0 the left; each takes the
            // width stored in the view model.
            ApplicationMapSpace.ColumnDefinitions[4].Width = new GridLength(viewModelBase.rightMenuColumnWidth);
        }

        public void onLeftMenuChange()
        {
            ApplicationMapSpace.ColumnDefinitions[0].Width = new GridLength(viewModelBase.leftMenuColumnWidth);
        }

        public void onSaveRightMenuColumnWidth()
        {
            // Reads the column's current numeric width back into the view model so it can be
            // restored later by onRightMenuChange.
            viewModelBase.rightMenuColumnWidth = ApplicationMapSpace.ColumnDefinitions[4].Width.Value;
        }

        public void onSaveLeftMenuColumnWidth()
        {
            viewModelBase.leftMenuColumnWidth = ApplicationMapSpace.ColumnDefinitions[0].Width.Value;
        }




    }
}
