/*
 * Acts as the Xamarin.Forms application root and holds shared state for the whole app in static
 * fields. The constructor records app, device, display and connectivity details and storage paths.
 * It builds the shared time, auth and sync services, the local databases and the view models
 * through lazy getters, then creates the toolbar items and pages and shows a launch page. OnStart
 * replaces the launch page with the login page or the main navigation stack, depending on the
 * current employee and token, and starts the sync work. OnResume checks the login again, and the
 * connectivity event keeps the online flag current.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using GuerrillaNtp;
using System.Collections.Generic;

namespace CaltaVan
{
    public partial class App : Application
    {
        /// <summary>
        /// Filled once in the constructor from AppInfo and kept static, so any page can read them
        /// without an App instance.
        /// </summary>
        public static string appInfo_appName;
        public static string appInfo_packageName;
        public static string appInfo_version;
        public static string appInfo_build;
        /// <summary>
        /// The version the app shows: the build string on iOS and the version string on every other
        /// platform, as chosen in the constructor.
        /// </summary>
        public static string AppVersionName;
        //device info
        public static string deviceInfo_model;
        public static string deviceInfo_manufacturer;
        public static string deviceInfo_deviceName;
        public static string deviceInfo_version;
        public static DevicePlatform deviceInfo_platform;
        public static DeviceIdiom deviceInfo_idiom;
        public static DeviceType deviceInfo_deviceType;
        /// <summary>
        /// Backing field for Device_guid; it stays Guid.Empty until Device_guid or Device_id first
        /// assigns it.
        /// </summary>
        public static Guid device_guid;
        /// <summary>
        /// Backing field for Device_id; it caches the string id once it is read from Preferences or
        /// generated.
        /// </summary>
        public static string device_id;


        public static DisplayOrientation deviceDisplayInfo_orientation;
        public static DisplayRotation deviceDisplayInfo_rotation;
        public static double deviceDisplayInfo_width;
        public static double deviceDisplayInfo_height;
        public static double deviceDisplayInfo_density;
        /// <summary>
        /// The shorter and longer sides of the main display in pixels, set once in the constructor.
        /// </summary>
        public static double MinScreenResolution;
        public static double MaxScreenResolution;
        public static double MinResolution;
        public static double MaxResolution;
        public static double Width;
        public static double Height;
        
        
        public static NetworkAccess connectivity_currentNetworkAccess;
        public static IEnumerable<ConnectionProfile> connectivity_connectionProfiles;
        /// <summary>
        /// True only when NetworkAccess is Internet. It is set in the constructor and kept current
        /// by Connectivity_ConnectivityChanged, and OnStart and OnResume read it before a token
        /// sync.
        /// </summary>
        public static Boolean connectivity_is_connected;
        
        
        /// <summary>
        /// Storage paths read once in the constructor: the app cache folder, the app data folder
        /// and the documents folder from System.Environment.
        /// </summary>
        public static string cacheDir;
        public static string mainDir;
        public static string mainDocDir;

        /// <summary>
        /// Toolbar items are built once in the constructor and kept static, so other code reaches
        /// the same instances.
        /// </summary>
        public static ToolbarItem tbiHome;
        public static ToolbarItem tbiDrafts;
        public static ToolbarItem tbiAdd;

        public static ToolbarItem tbiAccount;


        /// <summary>
        /// Pages are created once in the constructor and reused: the toolbar handlers push these
        /// same instances, not new ones.
        /// </summary>
        public static LaunchPage launchPage;

        public static LoginPage loginPage;
        public static HomePage homePage;
        
        
        /// <summary>
        /// Navigation stack with homePage at its root; OnStart makes it MainPage only for a current
        /// employee who has a token.
        /// </summary>
        public static NavigationPage mainNavigation;

        public static DraftsPage draftsPage;

        public static PendingPage pendingPage;
     
        public static AccountPage accountPage;
        
        public static ActivityPage activityPage;
        


        public static GoalActivityFrame goalActivitiesFrame;
  
        public static GoalPage goalPage;

        /// <summary>
        /// Templates for FileCell and GoalActivityCell, created once in the constructor.
        /// </summary>
        public static DataTemplate dataTemplate_fileCell;
        public static DataTemplate dataTemplate_goalActivityCell;
      
        public static FileImagePage fileImagePage;
        public static FilesFrame filesFrame;



        /// <summary>
        /// Backing fields for the lazy getters below. The constructor fills every one except
        /// databaseRaldevexCacheYear by reading the matching public getter.
        /// </summary>
        static RaldevexCacheLocalDB databaseRaldevexCache;
        static RaldevexCacheYearLocalDB databaseRaldevexCacheYear;
        static GoalLocalDB databaseGoal;
        static ActivityLocalDB databaseActivity;      
        static DocFileLocalDB databaseFile;
        static EmpCycleLocalDB databaseEmpCycle;

        static raldevex_auth raldevex_Auth;
        static raldevex_datetime raldevex_Datetime;
        static raldevex_syncService_upload raldevex_SyncService_upload;
        static raldevex_syncService_stats_goals raldevex_SyncService_stats_goals;
        static raldevex_syncService_authAToken raldevex_SyncService_authAToken;



        static Stats_ViewModel stats_ViewModel;
        static Goal_ViewModel goal_ViewModel;
        static Activity_ViewModel activity_ViewModel;
     

        /// <summary>
        /// Order matters here. The device id is ensured first, then static info is captured, and
        /// services and databases are built before the view models. The toolbar lambdas are created
        /// before loginPage, homePage and the other pages exist; this works because each lambda
        /// reads the static page fields only when it is tapped. MainPage is set to launchPage
        /// before the other pages are built, and OnStart later replaces it.
        /// </summary>
        public App()
        {
            InitializeComponent();

            var _ = Device_id;//this create/assign a guid to the device, if it has not been assigned yet to the device

            appInfo_appName = AppInfo.Name;
            appInfo_packageName = AppInfo.PackageName;
            appInfo_version = AppInfo.VersionString;
            appInfo_build = AppInfo.BuildString;

            //device info
            deviceInfo_model = DeviceInfo.Model;
            deviceInfo_manufacturer = DeviceInfo.Manufacturer;
            deviceInfo_deviceName = DeviceInfo.Name;
            deviceInfo_version = DeviceInfo.VersionString;
            deviceInfo_platform = DeviceInfo.Platform;
            deviceInfo_idiom = DeviceInfo.Idiom;
            deviceInfo_deviceType = DeviceInfo.DeviceType;

            AppVersionName = appInfo_version;

            // On iOS the build string replaces the version string as the version the app shows.
            if (deviceInfo_platform.Equals(DevicePlatform.iOS))
                AppVersionName = appInfo_build;


            //display info
            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            deviceDisplayInfo_orientation = mainDisplayInfo.Orientation;
            deviceDisplayInfo_rotation = mainDisplayInfo.Rotation;
            deviceDisplayInfo_width = mainDisplayInfo.Width;
            deviceDisplayInfo_height = mainDisplayInfo.Height;
            deviceDisplayInfo_density = mainDisplayInfo.Density;
            // Min and Max make these values independent of orientation: a 1920 x 1080 landscape
            // reading gives Min 1080 and Max 1920, the same as a 1080 x 1920 portrait reading.
            MinScreenResolution = System.Math.Min(deviceDisplayInfo_width, deviceDisplayInfo_height);
            MaxScreenResolution = System.Math.Max(deviceDisplayInfo_width, deviceDisplayInfo_height);


            //connectivity info
            connectivity_currentNetworkAccess = Connectivity.NetworkAccess;
            // Any access other than Internet, such as ConstrainedInternet or Local, leaves the app
            // marked offline.
            if (connectivity_currentNetworkAccess.Equals(NetworkAccess.Internet))
                connectivity_is_connected = true;
            else
                connectivity_is_connected = false;
            connectivity_connectionProfiles = Connectivity.ConnectionProfiles;


            // Subscribed once in the constructor; the handler refreshes the three connectivity
            // fields on every change.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;


            cacheDir = FileSystem.CacheDirectory;

            mainDir = FileSystem.AppDataDirectory;

            // MyDocuments comes from System.Environment and is kept separate from the
            // Xamarin.Essentials app data folder above.
            mainDocDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);



            // Each getter creates its object on first access, so these assignments build the
            // objects in this order: time, auth, sync services, databases, then view models.
            // DatabaseRaldevexCacheYear is not built here, only on first access.
            raldevex_Datetime = Raldevex_Datetime;
            raldevex_Auth = Raldevex_Auth;
            raldevex_SyncService_authAToken = Raldevex_SyncService_authAToken;
            raldevex_SyncService_stats_goals = Raldevex_SyncService_stats_goals;
            raldevex_SyncService_upload = Raldevex_SyncService_upload;
            databaseRaldevexCache = DatabaseRaldevexCache;
            databaseFile = DatabaseFile;
            databaseGoal = DatabaseGoal;
            databaseActivity = DatabaseActivity;
            databaseEmpCycle = DatabaseEmpCycle;







            // Each assignment goes through its getter, so a view model that already exists is kept
            // and not replaced.
            stats_ViewModel = StatsViewModel;
            goal_ViewModel = GoalViewModel;
            activity_ViewModel = ActivityViewModel;




            //pages 
            tbiAdd = new ToolbarItem("Add", raldevex_settings.imgfile_icon_add_white
               , () =>
               {
                   // Add sends the user to login when no employee is logged in. Otherwise it
                   // starts a new goal for the current employee and opens goalPage on it.
                   if (Current.MainPage != null)
                   {
                       if (raldevex_auth.CurrentEmployee == null)
                       {
                           Current.MainPage.Navigation.InsertPageBefore(loginPage, homePage); //homePage may not be the first page in the pages stack
                           Current.MainPage.Navigation.PopToRootAsync();
                           return;
                       }

                       // CreateDate takes the device's local clock through DateTime.Now.
                       var _newGoalDateTime = DateTime.Now;
                       var _newGoal = new Goal()
                       {
                           MemberNo = raldevex_auth.CurrentEmployee.MemberNo,
                           CreateDate = _newGoalDateTime
                       };



                       // The new goal is passed to reloadall_goal on the shared GoalViewModel
                       // before binding, so goalPage opens on the same view model instance every
                       // time.
                       GoalViewModel.reloadall_goal(_newGoal);
                       goalPage.BindingContext = GoalViewModel;
                       // PushAsync is not awaited, so the handler returns while the navigation is
                       // still running.
                       Current.MainPage.Navigation.PushAsync(goalPage);
                   }
               }
               , ToolbarItemOrder.Primary
               , 1);


            // The last constructor argument is the item's priority. The values 1, 2, 3 and 5 set
            // the order of Add, Home, Drafts and Account.
            tbiHome = new ToolbarItem("Home", raldevex_settings.imgfile_icon_home_white
               , () =>
               {
                   if (Current.MainPage != null)
                   {
                       if (raldevex_auth.CurrentEmployee == null)
                       {
                           Current.MainPage.Navigation.InsertPageBefore(loginPage, homePage); //homePage may not be the first page in the pages stack
                           Current.MainPage.Navigation.PopToRootAsync();
                           return;
                       }

                       // Home pops every page above the root of the current stack instead of
                       // pushing a page.
                       Current.MainPage.Navigation.PopToRootAsync();
                   }
               }
               , ToolbarItemOrder.Primary //If set to `Secondary`, it will be placed in the overflow menu, whereas `Primary` will be displayed in the bar itself (if there is room).
               , 2);

          

            tbiDrafts = new ToolbarItem("Drafts", raldevex_settings.imgfile_icon_drafts_white
                , () =>
                {
                    if (Current.MainPage != null)
                    {
                        if (raldevex_auth.CurrentEmployee == null)
                        {
                            Current.MainPage.Navigation.InsertPageBefore(loginPage, homePage); //homePage may not be the first page in the pages stack
                            Current.MainPage.Navigation.PopToRootAsync();
                            return;
                        }

                        // Drafts binds to the shared StatsViewModel, the same instance OnStart
                        // reloads before it shows the main pages.
                        draftsPage.BindingContext = StatsViewModel;
                        Current.MainPage.Navigation.PushAsync(draftsPage);
                    }
                }
                , ToolbarItemOrder.Primary
                , 3);

            tbiAccount = new ToolbarItem("Account", raldevex_settings.imgfile_icon_account_white
            , () =>
            {
                if (Current.MainPage != null)
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Current.MainPage.Navigation.InsertPageBefore(loginPage, homePage); //homePage may not be the first page in the pages stack
                        Current.MainPage.Navigation.PopToRootAsync();
                        return;
                    }

                    Current.MainPage.Navigation.PushAsync(accountPage);
                }
            }
            , ToolbarItemOrder.Primary
            , 5);


            launchPage = new LaunchPage();
            // The launch page stays on screen until OnStart replaces it with loginPage or
            // mainNavigation.
            MainPage = launchPage;

            loginPage = new LoginPage();
            homePage = new HomePage();
          
            // homePage is the root of mainNavigation, the stack the toolbar handlers navigate in
            // once it is MainPage.
            mainNavigation = new NavigationPage(homePage) { BarTextColor = raldevex_settings.raldevex_color_header, BarBackgroundColor = raldevex_settings.raldevex_bgcolor_header };

            draftsPage = new DraftsPage();


            dataTemplate_fileCell = new DataTemplate(typeof(FileCell));
            dataTemplate_goalActivityCell = new DataTemplate(typeof(GoalActivityCell));

            filesFrame = new FilesFrame() { BorderColor = raldevex_settings.filesframe_OutlineColor, HasShadow = raldevex_settings.filesframe_hasShadow };
            goalActivitiesFrame = new GoalActivityFrame() { BorderColor = raldevex_settings.goalactivityframe_OutlineColor, HasShadow = raldevex_settings.goalactivityframe_hasShadow };

            
            goalPage = new GoalPage();
            activityPage = new ActivityPage();
            fileImagePage = new FileImagePage();
            pendingPage = new PendingPage();
            accountPage = new AccountPage();

            
        }

        //Services
        public static raldevex_datetime Raldevex_Datetime
        {
            // Lazy getter: the first read creates the instance and stores it in the backing field,
            // and later reads return that same instance. Every service, view model and database
            // getter below uses this pattern.
            get
            {
                if (raldevex_Datetime == null)
                    raldevex_Datetime = new raldevex_datetime();
                return raldevex_Datetime;
            }
        }

        public static raldevex_auth Raldevex_Auth
        {
            get
            {
                if (raldevex_Auth == null)
                    raldevex_Auth = new raldevex_auth();
                return raldevex_Auth;
            }
        }


    

        public static Guid Device_guid
        {
            get
            {
                // A new GUID is made only when none is held. Each read then saves its string form
                // to Preferences under the key "device_id" in the "pdap_device_guid" store, so
                // reading this property also saves the id.
                if(device_guid.Equals(Guid.Empty))
                    device_guid = Guid.NewGuid();

                device_id = device_guid.ToString();

                Preferences.Set("device_id", device_id, "pdap_device_guid");//store this variable in the local store in pdap app

                return device_guid;
            }
            set
            {
                // Assigning Guid.Empty does not clear the id; a new GUID is generated and saved
                // instead.
                if (value.Equals(Guid.Empty))            
                    device_guid = Guid.NewGuid();            
                else
                    device_guid = value;
              
                device_id = device_guid.ToString();

                Preferences.Set("device_id", device_id, "pdap_device_guid");//store this variable in the local store in pdap app
            }
        }


        //The device id 
        public static string Device_id
        {
            // Finds the id in three steps: the cached field, then the value saved in Preferences,
            // and only if both are empty a new GUID from Device_guid, which also saves it. On a
            // first run the third step runs; later runs take the saved value.
            get
            {
                if(string.IsNullOrEmpty(device_id))
                {
                    device_id = Preferences.Get("device_id", string.Empty, "pdap_device_guid");
                }

                if (string.IsNullOrEmpty(device_id))
                {
                    device_id = Device_guid.ToString();
                }

                return device_id;
            }
        }


        public static raldevex_syncService_upload Raldevex_SyncService_upload
        {
            get
            {
                if (raldevex_SyncService_upload == null)
                    raldevex_SyncService_upload = new raldevex_syncService_upload();
                return raldevex_SyncService_upload;
            }
        }

        public static raldevex_syncService_stats_goals Raldevex_SyncService_stats_goals
        {
            get
            {
                if (raldevex_SyncService_stats_goals == null)
                    raldevex_SyncService_stats_goals = new raldevex_syncService_stats_goals();
                return raldevex_SyncService_stats_goals;
            }
        }

        public static raldevex_syncService_authAToken Raldevex_SyncService_authAToken
        {
            get
            {
                if (raldevex_SyncService_authAToken == null)
                    raldevex_SyncService_authAToken = new raldevex_syncService_authAToken();
                return raldevex_SyncService_authAToken;
            }
        }




        public static Stats_ViewModel StatsViewModel
        {
            get
            {
                if (stats_ViewModel == null)
                    stats_ViewModel = new Stats_ViewModel();
                return stats_ViewModel;
            }
        }

        public static Goal_ViewModel GoalViewModel
        {
            get
            {
                if (goal_ViewModel == null)
                    goal_ViewModel = new Goal_ViewModel();
                return goal_ViewModel;
            }
        }

        public static Activity_ViewModel ActivityViewModel
        {
            get
            {
                if (activity_ViewModel == null)
                    activity_ViewModel = new Activity_ViewModel();
                return activity_ViewModel;
            }
        }


        //database
        public static RaldevexCacheLocalDB DatabaseRaldevexCache
        {
            get
            {
                if (databaseRaldevexCache == null)
                    databaseRaldevexCache = new RaldevexCacheLocalDB();
                return databaseRaldevexCache;
            }
        }

        public static RaldevexCacheYearLocalDB DatabaseRaldevexCacheYear
        {
            get
            {
                if (databaseRaldevexCacheYear == null)
                    databaseRaldevexCacheYear = new RaldevexCacheYearLocalDB();
                return databaseRaldevexCacheYear;
            }
        }


        public static GoalLocalDB DatabaseGoal
        {
            get
            {
                if (databaseGoal == null)
                    databaseGoal = new GoalLocalDB();
                return databaseGoal;
            }
        }
 

        public static ActivityLocalDB DatabaseActivity
        {
            get
            {
                if (databaseActivity == null)
                    databaseActivity = new ActivityLocalDB();
                return databaseActivity;
            }
        }


        public static DocFileLocalDB DatabaseFile
        {
            get
            {
                if (databaseFile == null)
                    databaseFile = new DocFileLocalDB();
                return databaseFile;
            }
        }


        public static EmpCycleLocalDB DatabaseEmpCycle
        {
            get
            {
                if (databaseEmpCycle == null)
                    databaseEmpCycle = new EmpCycleLocalDB();
                return databaseEmpCycle;
            }
        }



      

        /// <summary>
        /// Chooses the first real page and starts the background work. Without a current employee
        /// it shows loginPage. With an employee it reloads data, then shows mainNavigation if the
        /// employee has a token and loginPage if not. It then corrects the clock, runs one token
        /// sync when a token exists and the device is online, and starts each of the three sync
        /// timers that is not already running. Any exception that escapes these steps is caught and
        /// ignored, and the steps after it do not run.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                if (raldevex_auth.CurrentEmployee == null)
                {
                    // Each of these comparisons stops MainPage from being set again to the page
                    // already on screen.
                    if (Current.MainPage != loginPage)
                        Current.MainPage = loginPage;
                }
                else
                {

                    // These reloads run before mainNavigation is shown, so its pages open with
                    // current data. A failure is reported on the page chosen below, and the start
                    // goes on to choose that page and start the services.
                    try
                    {
                        StatsViewModel.reload();
                        GoalViewModel.reload();
                    }
                    catch (Exception)
                    {
                        Device.BeginInvokeOnMainThread(() => Current.MainPage.DisplayAlert("ERROR", "Failed to load your data.", "OK"));
                    }
               

                    // An employee without a token goes back to login. OnResume applies the same
                    // rule and also clears the employee.
                    if (Raldevex_Auth.hasAToken_currentEmployee())
                    {
                        if (Current.MainPage != mainNavigation)
                            Current.MainPage = mainNavigation;
                    }
                    else
                    {
                        if (Current.MainPage != loginPage)
                            Current.MainPage = loginPage;
                    }
                }

            

                //fix the datetime with the accurate one
                Raldevex_Datetime.get_accurateDatetimeUTC(false);




                //local auth service syncs file/image caches for the respective employee
                if (Raldevex_Auth.hasAToken_currentEmployee() && connectivity_is_connected)
                {
                    // This single sync runs only when a token exists and the device is online. The
                    // repeating timer for the same service is started separately below.
                    Raldevex_SyncService_authAToken.StartSyncOnce_authAToken();
                }


                //remote services that caches will sync with
                if (!raldevex_syncService_stats_goals.IsSyncTimer_Running)
                {
                    // IsSyncTimer_Running is read from the type, so it is a static member. iOS
                    // calls SyncTimer and other platforms call StartSyncTimer on the lazily
                    // created instance, and the upload and authAToken services below use the same
                    // split.
                    if (deviceInfo_platform.Equals(DevicePlatform.iOS))
                        Raldevex_SyncService_stats_goals.SyncTimer();
                    else
                        Raldevex_SyncService_stats_goals.StartSyncTimer();
                }


                //local upload service uploads files there are not published and are in the temp fol
                if (!raldevex_syncService_upload.IsSyncTimer_Running)
                {
                    if (deviceInfo_platform.Equals(DevicePlatform.iOS))
                        Raldevex_SyncService_upload.SyncTimer();
                    else
                        Raldevex_SyncService_upload.StartSyncTimer();
                }


                //local service that authenticates the aToken calling the 401 endpoint from skils framework
                if (!raldevex_syncService_authAToken.IsSyncTimer_Running)
                {
                    if (deviceInfo_platform.Equals(DevicePlatform.iOS))
                        Raldevex_SyncService_authAToken.SyncTimer();
                    else
                        Raldevex_SyncService_authAToken.StartSyncTimer();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }


        /// <summary>
        /// Checks the login again when the app returns to the foreground. With no employee it shows
        /// loginPage. An employee with a token and a connection gets one token sync, and an
        /// employee without a token is cleared and sent to loginPage. An employee who has a token
        /// while offline is left as is, with no sync.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
            if(raldevex_auth.CurrentEmployee == null)
            {
                if (Current.MainPage != loginPage)
                    Current.MainPage = loginPage;
                return;
            }

            if (Raldevex_Auth.hasAToken_currentEmployee() && connectivity_is_connected)
            {
                Raldevex_SyncService_authAToken.StartSyncOnce_authAToken();
            }
            else
            {
                if(!Raldevex_Auth.hasAToken_currentEmployee())
                {
                    //logout employee
                    try
                    {
                        // If Clear_CurrentEmployee throws, the catch below ignores the error and
                        // MainPage is not changed.
                        Raldevex_Auth.Clear_CurrentEmployee();

                        if (Current.MainPage != loginPage)
                            Current.MainPage = loginPage;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Runs on each connectivity change and overwrites the fields the constructor set, so
        /// OnStart and OnResume read the latest state. The catch-all means the handler never throws
        /// back to the event source.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            try
            {
                connectivity_currentNetworkAccess = e.NetworkAccess;
                connectivity_connectionProfiles = e.ConnectionProfiles;
                if (connectivity_currentNetworkAccess.Equals(NetworkAccess.Internet))
                    connectivity_is_connected = true;
                else
                    connectivity_is_connected = false;
            }
            catch (Exception)
            {
            }
        }



    }
}
