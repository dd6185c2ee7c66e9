/*
 * Theme resource dictionary that fills itself from its paired XAML on construction.
 */
namespace App.Theme
{
    public partial class Color : Xamarin.Forms.ResourceDictionary
    {
        public Color()
        {
            InitializeComponent();
        }
    }
}
