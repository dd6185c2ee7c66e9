/*
 * Code-behind for a menu view whose tapped rows carry a MenuModel as their binding context. The
 * shared Navigator opens that model, or the logon page for a reserved row when the user is not
 * authenticated, and NavigateTo is raised afterwards in both cases.
 */
using App.Control;
using App.Model.Type;
using Core.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : ContentView
    {
        private global::App.ViewModel.MenuViewModel viewModel;

        public event EventHandler NavigateTo;

        private void vwMenuRow_Tapped(object sender, EventArgs e)
        {
            MenuModel model = (sender as StackLayout).BindingContext as MenuModel;
            // Reserved rows send an unauthenticated user to the logon page, as Home's console
            // tiles do.
            if (model.Reserved && !viewModel.IsAuthenticathed)
            {
                Navigator.Instance.NavigateTo(Destination.Logon, "");
            }
            else
            {
                Navigator.Instance.NavigateTo(model);
            }
            NavigateTo?.Invoke(sender, e);
        }

        public Menu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This must run before a reserved row is tapped, because the tap handler reads the view
        /// model created here. Calling it again replaces the binding context with a new view model.
        /// </summary>
        public void Start()
        {
            viewModel = new global::App.ViewModel.MenuViewModel();
            BindingContext = viewModel;
        }
    }
}
