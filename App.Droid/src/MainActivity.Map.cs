namespace App.Droid
{
    public partial class MainActivity
    {
        /// <summary>
        /// Map options chosen outside the app (request code 99); nothing sets them yet.
        /// </summary>
        internal static MapOptions OPTIONS;
        internal static float ZOOM_LEVEL = 14.0f;
        internal static Xamarin.Essentials.Location Location;

        internal class MapOptions : Java.Lang.Object
        {
            /// <summary>
            /// Releases the native object behind the options.
            /// </summary>
            internal void Dealloc()
            {
                Dispose();
            }
        }
    }
}
