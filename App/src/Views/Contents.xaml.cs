/*
 * Shows content lists, notifications, companies and detail data from a view model, and turns each
 * tap into a navigation request, an external browser launch, a phone call or an email. Sincro
 * calls Load, which builds a new view model, binds it, awaits its data and may raise ComeBack.
 * Most handlers then read that view model. When a handler navigates, it passes a destination and
 * an action string to Navigator.Instance.NavigateTo and then raises NavigateTo so the host can
 * respond. Handlers that open a web page first copy the target URL, and for in-app pages the tap's
 * sender and arguments, into fields, because NavigateToWeb and NavigateToExternalWeb take no
 * parameters.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Core.Model;
using App.ViewModel;
using App.Model;
using App.Model.Type;
using App.Control;
using Plugin.Messaging;


namespace App.Views {

    public partial class Contents : ContentView, IView {

        /// <summary>
        /// Each Load replaces this instance. Handlers that read it depend on a Load having assigned
        /// it.
        /// </summary>
        ContentsViewModel viewModel;
        /// <summary>
        /// Shared with NavigateToWeb and NavigateToExternalWeb, which read the URL from here and
        /// not from a parameter.
        /// </summary>
        string url;
        /// <summary>
        /// Set just before NavigateToWeb so that it can pass the original tap's sender and
        /// arguments on to NavigateTo.
        /// </summary>
        object sender;
        EventArgs e;

        /// <summary>
        /// Raised right after a Navigator.Instance.NavigateTo call, so the host reacts once the
        /// destination has been set.
        /// </summary>
        public event EventHandler NavigateTo;
        public event EventHandler ComeBack;
        public event EventHandler GoToHome;


        private void Initialize() {
            
        }

        /// <summary>
        /// Because the method is async void, its caller gets control back at the first await,
        /// before the data and the credit label are ready.
        /// </summary>
        private async void Load() {
            viewModel = new ContentsViewModel();
            BindingContext = viewModel;

            await viewModel.Load();

            // After loading, the view leaves through ComeBack once, when the tracking permission
            // is not missing or the content opened in the external browser.
            if (!viewModel.HasNotTrackingPermission) {
                ComeBack(null, null);
            }
            else if (viewModel.IsExternalUrl) {
                ComeBack(null, null);
            }

            // The label is set even when ComeBack has already been raised above.
            this.lblCredit.Text = viewModel.Credit;
        }
        /// <summary>
        /// Only a Denied status shows the alert. Any other status does nothing.
        /// </summary>
        private async void ManageTrackingPermission(PermissionStatus status) {
            if (status == PermissionStatus.Denied) {
                await Application.Current.MainPage.DisplayAlert(
                    "Alert",
                    "Per visualizzare la pagina web devi abilitare il consenso al tracciamento dei dati",
                    "Chiudi");
            }
        }
        private async System.Threading.Tasks.Task NavigateToWeb() {
            // The url field is the action, so the caller must set it first.
            Navigator.Instance.NavigateTo(Destination.Webview, this.url);
            // Uses the stored sender and arguments, not values of its own.
            NavigateTo?.Invoke(sender, e);
        }
        private async System.Threading.Tasks.Task NavigateToExternalWeb() { 
            await Browser.OpenAsync(url);
        }

        private void cmdComeBack_Tapped(object sender, EventArgs e) {
            this.ComeBack?.Invoke(sender, e);
        }
        private void cmdHomePage_Tapped(object sender, EventArgs e) {
            this.GoToHome?.Invoke(sender, e);
        }

        private async void lvwList_ItemTapped(object sender, ItemTappedEventArgs e) {
            // Rows are either attachments or contents. Any item that is not an attachment is cast
            // to ContentsModel below.
            if (this.lvwList.SelectedItem is ContentAttachmentModel) {
                var model = (ContentAttachmentModel)this.lvwList.SelectedItem;
                // For example, a reserved item with layout "4" and a user who is not authenticated
                // goes to Logon. The same item with an authenticated user opens in the external
                // browser. Any other layout goes to ContentAttachment, with the id as a string.
                if(model.Layout.Equals("4") && model.Reserved && !viewModel.IsAuthenticathed) { 
                    Navigator.Instance.NavigateTo(Destination.Logon, "");
                    NavigateTo?.Invoke(sender, e);
                } else if(model.Layout.Equals("4")) { 
                    url = model.Url;
                    await NavigateToExternalWeb();
                } else { 
                    Navigator.Instance.NavigateTo(Destination.ContentAttachment, $"{model.Id}");
                    NavigateTo?.Invoke(sender, e);
                }
            } else {
                var model = (ContentsModel)this.lvwList.SelectedItem;
                // Follows the same three-way choice as attachments, but uses OpenAsExternalUrl in
                // place of the layout check.
                if(model.OpenAsExternalUrl && model.Reserved && !viewModel.IsAuthenticathed) { 
                    Navigator.Instance.NavigateTo(Destination.Logon, "");
                    NavigateTo?.Invoke(sender, e);
                } else if (model.OpenAsExternalUrl) { 
                    url = model.Url;
                    await NavigateToExternalWeb();
                } else {
                    Navigator.Instance.NavigateTo(Destination.ContentDetail, $"{model.Id}");
                    NavigateTo?.Invoke(sender, e);
                }
            }
        }
        private void lvwNotifyList_ItemTapped(object sender, ItemTappedEventArgs e) {
            // The id is formatted as a string because the navigator takes the action as text.
            var model = (NotifyModel)this.lvwNotifyList.SelectedItem;
            Navigator.Instance.NavigateTo(Destination.NotifyDetail, $"{model.Id}");
            NavigateTo?.Invoke(sender, e);
        }
        private void lvwCompanyList_ItemTapped(object sender, ItemTappedEventArgs e) {
            var model = (CompanyModel)this.lvwCompanyList.SelectedItem;
            Navigator.Instance.NavigateTo(Destination.CompanyDetail, $"{model.Id}");
            NavigateTo?.Invoke(sender, e);
        }
        private void vwWebView_Navigated(object sender, WebNavigatedEventArgs e) {
            // Clears the busy state once the embedded web view finishes loading a page.
            viewModel.IsBusy = false;
        }

      
        private void cmdDetails_Clicked(object sender, EventArgs e) {
            // Both the destination and its action come from the loaded notification, not from
            // fixed values.
            Navigator.Instance.NavigateTo(viewModel.Notify.IdDestination, viewModel.Notify.Action);
            NavigateTo?.Invoke(sender, e);
        }
        
        
        private void cmdGoToLogon_Clicked(object sender, EventArgs e) {
            Navigator.Instance.NavigateTo(Destination.Logon, "");
            NavigateTo?.Invoke(sender, e);
            // Reloads after leaving for Logon. Load builds a fresh view model, so any change in
            // authentication is read again.
            Sincro();
        }
     
       
        private async void cmdMaps_Tapped(object sender, EventArgs e) {
            // The map link always opens in the in-app web view, with no external-browser option.
            url = viewModel.Company.MapsLink;
            // NavigateToWeb reads these fields to raise NavigateTo with the tap's data.
            this.sender = sender;
            this.e = e;
            await NavigateToWeb();
        }
        private async void cmdWebsite_Tapped(object sender, EventArgs e) {
            url = viewModel.Company.Website;
            // The company's flag chooses the external browser, which raises no NavigateTo.
            // Otherwise the page opens in the in-app web view.
            if (viewModel.Company.OpenWebsiteAsExternalUrl) {
                await NavigateToExternalWeb();
            } else {
                this.sender = sender;
                this.e = e;
                await NavigateToWeb();
            }
        }
        private async void cmdFacebook_Tapped(object sender, EventArgs e) {
            url = viewModel.Company.Facebook;
            if (viewModel.Company.OpenFacebookAsExternalUrl) {
                await NavigateToExternalWeb();
            } else {
                this.sender = sender;
                this.e = e;
                await NavigateToWeb();
            }
        }
        private async void cmdYoutube_Tapped(object sender, EventArgs e) {
            url = viewModel.Company.Youtube;
            if (viewModel.Company.OpenYoutubeAsExternalUrl) {
                await NavigateToExternalWeb();
            } else {
                this.sender = sender;
                this.e = e;
                await NavigateToWeb();
            }
        }
        private void cmdPhone_Tapped(object sender, EventArgs e) {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // If the device cannot call, nothing happens. The email handler below shows an alert
            // in that case.
            if (phoneDialer.CanMakePhoneCall) {
                phoneDialer.MakePhoneCall(viewModel.Company.Phone);
            }
        }
        private async void cmdEmail_Tapped(object sender, EventArgs e) {
            var emailMessenger = CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail) {
                emailMessenger.SendEmail(viewModel.Company.Email);
            }
            else {
                await Application.Current.MainPage.DisplayAlert(
                            "Alert",
                            "Non riesco a inviare email da questo dispositivo",
                            "Chiudi"
                            );
            }
        }

        
        private void cmdButton1_Tapped(object sender, EventArgs e) {
            // Each of the four buttons sends its own destination and action pair from the loaded
            // content.
            Navigator.Instance.NavigateTo(viewModel.Content.Button1Destination, viewModel.Content.Button1Action);
            NavigateTo?.Invoke(sender, e);
        }
        private void cmdButton2_Tapped(object sender, EventArgs e) {
            Navigator.Instance.NavigateTo(viewModel.Content.Button2Destination, viewModel.Content.Button2Action);
            NavigateTo?.Invoke(sender, e);
        }
        private void cmdButton3_Tapped(object sender, EventArgs e) {
            Navigator.Instance.NavigateTo(viewModel.Content.Button3Destination, viewModel.Content.Button3Action);
            NavigateTo?.Invoke(sender, e);
        }
        private void cmdButton4_Tapped(object sender, EventArgs e) {
            Navigator.Instance.NavigateTo(viewModel.Content.Button4Destination, viewModel.Content.Button4Action);
            NavigateTo?.Invoke(sender, e);
        }
        /// <summary>
        /// The constructor does not load data. Call Sincro to fill the view. The row templates
        /// replace the XAML's empty cells.
        /// </summary>
        public Contents() {
            InitializeComponent();
            lvwList.ItemTemplate = CreateListItemTemplate();
            lvwNotifyList.ItemTemplate = CreateNotifyItemTemplate();
            lvwCompanyList.ItemTemplate = new DataTemplate(CreateCompanyCell);
            lvwMovements.ItemTemplate = new DataTemplate(CreateMovementCell);
            Initialize();
        }

        /// <summary>
        /// Public entry point for loading. It returns before loading completes, because Load is
        /// async void.
        /// </summary>
        public void Sincro() {
            this.Load();
        }
    }
}
