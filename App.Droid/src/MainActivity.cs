using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

namespace App.Droid
{
    [Activity(Label = "PuntosDigital",
        Icon = "@drawable/IconNotFit",
        Theme = "@style/MainTheme", 
        MainLauncher = false, 
        LaunchMode = LaunchMode.SingleTop, 
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize )]
    public partial class MainActivity : FormsAppCompatActivity
    {
        internal static readonly string COPY_DMS = "DMS copiado al portapapeles";
        internal static readonly string COPY_URL = "Url copiada al portapapeles";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Essentials is initialised before Forms so platform services are ready when the
            // shared application loads.
            Xamarin.Essentials.Platform.Init(this, bundle: null);
            // The scanner needs the application before Logon or the QR-reader destination scans.
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);

            
            global::Xamarin.Forms.Forms.Init(this, bundle);
            // Loads the existing shared application instance rather than constructing a new one.
            LoadApplication(App.Current);

            // A push notification's id, handed on by SplashScreen, opens that notification once
            // MainPage has loaded its start data.
            string idNotification = Intent?.GetStringExtra("idNotification");
            if (idNotification != null)
            {
                App.Current.Properties["idNotification"] = idNotification;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Essentials receives the runtime permission results first, so that its permission
            // requests complete; then the base handler.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Android.Content.Intent data)
        {
            // Request code 99 marks the return from the outside picker; on that return the stored
            // map options are released and nulled, and zoom and location reset, so the next map
            // opens from defaults.
            if (requestCode == 99)
            {
                MainActivity.OPTIONS.Dealloc();
                MainActivity.OPTIONS = null;

                MainActivity.ZOOM_LEVEL = 14.0f;
                MainActivity.Location = null;
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
