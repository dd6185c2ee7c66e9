/*
 * Gives an Entry four bindable settings (corner radius, border thickness, border colour and
 * padding) that only store values here. Platform renderers read them to draw the control.
 */
using Xamarin.Forms;

namespace App.Renderer
{
    /// <summary>
    /// Entry with a rounded, coloured border and inner padding; each platform's renderer draws it.
    /// </summary>
    public class EntryAppRenderer : Entry
    {
        #region Property

        /// <summary>
        /// Defaults are 0, 0, Color.Default and an empty Thickness, so an entry that sets none
        /// keeps these values until a style, binding or setter changes them.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(EntryAppRenderer), 0);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(EntryAppRenderer), 0);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryAppRenderer), Color.Default);

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(EntryAppRenderer), default(Thickness));

        /// <summary>
        /// These wrappers only call GetValue and SetValue, and bindings and styles set the
        /// BindableProperty without going through them, so logic added to a setter would be
        /// skipped.
        /// </summary>
        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public int BorderThickness
        {
            get { return (int)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        #endregion
    }
}
