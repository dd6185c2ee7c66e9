/*
 * Registers EntryDroidRenderer as the Android renderer for EntryAppRenderer and, after each
 * element property change, rebuilds the native control's background and padding from the element's
 * background color, corner radius, border and padding. The element's sizes are in
 * device-independent units and are turned into pixels with Context.ToPixels before they reach the
 * native calls.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(App.Renderer.EntryAppRenderer), typeof(App.Droid.Renderer.EntryDroidRenderer))]

namespace App.Droid.Renderer
{
    using Android.Content;
    using Android.Graphics.Drawables;
    using global::App.Renderer;
    using Xamarin.Forms.Platform.Android;
    using XamarinEntryRenderer = Xamarin.Forms.Platform.Android.EntryRenderer;

    public class EntryDroidRenderer : XamarinEntryRenderer
    {
        #region Properties

        public EntryAppRenderer XamarinFormsElement => Element as EntryAppRenderer;

        #endregion

        #region Methods

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // This runs after the base handler, so the drawable replaces any background the base
            // just set, and it is rebuilt on every property change, not only the ones it reads.
            SetLayout();
        }

        void SetLayout()
        {
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor(Element.BackgroundColor.ToAndroid());
            gradientDrawable.SetCornerRadius(Context.ToPixels(XamarinFormsElement.CornerRadius));
            // The int cast drops any fraction of a pixel; for example, 0.75 at density 1.5 gives
            // 1.125, so the stroke is 1 px.
            gradientDrawable.SetStroke((int)Context.ToPixels(XamarinFormsElement.BorderThickness), XamarinFormsElement.BorderColor.ToAndroid());

            Control.SetBackground(gradientDrawable);

            int paddingTop = (int)Context.ToPixels(XamarinFormsElement.Padding.Top);
            int paddingBottom = (int)Context.ToPixels(XamarinFormsElement.Padding.Bottom);
            int paddingLeft = (int)Context.ToPixels(XamarinFormsElement.Padding.Left);
            int paddingRight = (int)Context.ToPixels(XamarinFormsElement.Padding.Right);
            Control.SetPadding(paddingLeft, paddingTop, paddingRight, paddingBottom);
        }

        public EntryDroidRenderer(Context context) : base(context)
        {
        }

        #endregion
    }
}
