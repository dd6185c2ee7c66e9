/*
 * Handles the home screen's taps and loads its data. Each tap handler tells the Navigator
 * singleton where to go, then raises NavigateTo so the host can react. Start reads a stored code
 * and pin from the application properties. When both are present, it fetches the card and its
 * movements into the Wrapper singleton. It then creates the view model and binds it.
 */
using App.Control;
using App.Model;
using App.Model.Type;
using Core.Model;
using Core.SDK;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentView, IView
    {
        /// <summary>
        /// Stays null until Start creates it; the console row handler reads its authentication
        /// flag.
        /// </summary>
        private global::App.ViewModel.HomeViewModel viewModel;

        public event EventHandler ToggleMenu;

        /// <summary>
        /// Raised only after the Navigator call, so the destination is already set when the host
        /// reacts.
        /// </summary>
        public event EventHandler NavigateTo;

        private void Initialize()
        {
        }

        private void cmdMenu_Tapped(object sender, EventArgs e)
        {
            ToggleMenu?.Invoke(sender, e);
        }

        private void cmdNotify_Tapped(object sender, EventArgs e)
        {
            Navigator.Instance.NavigateTo(Destination.Notify, "");
            NavigateTo?.Invoke(sender, e);
        }

        private void vwLogin_Tapped(object sender, EventArgs e)
        {
            Navigator.Instance.NavigateTo(Destination.Logon, "");
            NavigateTo?.Invoke(sender, e);
        }

        private void vwDocuments_Tapped(object sender, EventArgs e)
        {
            // The documents list is keyed by the app's card area id held in Wrapper.
            Navigator.Instance.NavigateTo(Destination.ContentsList, Wrapper.Instance.App.IdCardArea.ToString());
            NavigateTo?.Invoke(sender, e);
        }

        private void vwMessages_Tapped(object sender, EventArgs e)
        {
            Navigator.Instance.NavigateTo(Destination.Message, Wrapper.Instance.IdCard.ToString());
            NavigateTo?.Invoke(sender, e);
        }

        private void cmdMovements_Clicked(object sender, EventArgs e)
        {
            Navigator.Instance.NavigateTo(Destination.Movements, "");
            NavigateTo?.Invoke(sender, e);
        }

        private void vwGalleryRow_Tapped(object sender, EventArgs e)
        {
            // The tapped row's data comes from the sender's binding context, so this handler
            // expects to be attached to an Image.
            GalleryModel model = (sender as Image).BindingContext as GalleryModel;
            Navigator.Instance.NavigateTo(model);
            NavigateTo?.Invoke(sender, e);
        }

        private void vwConsoleRow_Tapped(object sender, EventArgs e)
        {
            ConsoleModel model = (sender as StackLayout).BindingContext as ConsoleModel;
            // A reserved entry needs login: when it is reserved and the user is not authenticated,
            // the user is sent to logon instead.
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

        public Home()
        {
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Being async void, callers cannot await it and return before the fetches finish.
        /// </summary>
        public async void Start()
        {
            string code = "";
            string pin = "";
            // Check Settings
            if (Application.Current.Properties.ContainsKey("code"))
            {
                code = (string)Application.Current.Properties["code"];
            }
            if (Application.Current.Properties.ContainsKey("pin"))
            {
                pin = (string)Application.Current.Properties["pin"];
            }
            // The card is fetched only when both values are non-empty; otherwise the view model is
            // still created and bound.
            if (code.Length > 0 && pin.Length > 0)
            {
                // Fetch Card
                ResponseModel<CardModel> rCard = await CardWrapper.Get(Wrapper.Instance.IdProject, code, pin);
                if (rCard.Result != null)
                {
                    Wrapper.Instance.Card = rCard.Result;
                    // Fetch Movements
                    ResponseModel<MovementsModel> rMovements = await CardWrapper.Movements(Wrapper.Instance.IdCard.ToString());
                    if (rMovements.Result != null)
                    {
                        Wrapper.Instance.Movements = rMovements.Results;
                    }
                }
            }
            // Create Model
            viewModel = new global::App.ViewModel.HomeViewModel();
            // Chain
            BindingContext = viewModel;
        }

        public void Sincro()
        {
            // Reruns all of Start, which fetches again and replaces the bound view model.
            Start();
        }
    }
}
