/*
 * Theme resource dictionary that fills itself from its paired XAML on construction.
 */
namespace App.Theme
{
    public partial class Entry : Xamarin.Forms.ResourceDictionary
    {
        public Entry()
        {
            InitializeComponent();
        }
    }
}
