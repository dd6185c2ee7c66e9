/*
 * Empty view model for the main page that adds nothing to BaseViewModel.
 */
using App.Control;
using Core.SDK;

namespace App.ViewModel
{
    class MainViewModel : BaseViewModel
    {
        public MainViewModel()
        {
        }
    }
}
