/*
 * Acts as the launcher activity: it starts MainActivity, copies the launching intent's extras onto
 * that intent, and then closes itself.
 */
using Android.App;
using Android.Content;

namespace App.Droid
{
    [Activity(Label = "@string/app_name",
      Icon = "@drawable/icon",
      Theme = "@style/SplashTheme",
      MainLauncher = true,
      ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
      ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Intent intent = new Intent(this, typeof(MainActivity));

            // Extras are copied only when the launching intent carries some, as when a
            // notification supplies its id for MainActivity.
            if (Intent.Extras != null)
            {
                intent.PutExtras(Intent.Extras);
            }

            StartActivity(intent);
            // The splash leaves the back stack, so back on the main screen exits the app.
            Finish();
        }
    }
}
