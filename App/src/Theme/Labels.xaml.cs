/*
 * Theme resource dictionary that fills itself from its paired XAML on construction.
 */
namespace App.Theme
{
    public partial class Label : Xamarin.Forms.ResourceDictionary
    {
        public Label()
        {
            InitializeComponent();
        }
    }
}
