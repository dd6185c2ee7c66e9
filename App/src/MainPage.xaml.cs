/*
 * Runs a single page that layers a main surface over a background flyout menu, with logon and
 * contents panels that slide in and out vertically. The panels are driven by the destination stack
 * held in the shared Navigator instance. Initialize records vwMain's resting scale and X, hooks
 * one-shot SizeChanged handlers that park each panel once its size is known, and starts loading
 * data. Child-view events then call NavigateToCurrentDestination or NavigateToPreviousDestination,
 * which pick a panel with GetDestinationView and animate it. Phone, mail, external web and QR
 * destinations run their action and then pop straight back. A pending notification id stored in
 * Application properties is consumed once and opens NotifyDetail.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using App.Control;
using App.Views;
using App.ViewModel;
using App.Specific;

using Plugin.Messaging;
using ZXing.Mobile;

namespace App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Created at the end of every Start call, whether loading succeeded or not, and replaces
        /// the BindingContext each time.
        /// </summary>
        MainViewModel viewModel;

        #region Componenti visuali
        //Animazione finestra
        private const float _FlyoutCornerRadius = 20;
        /// <summary>
        /// Fraction of the background width left to the menu content; SetFlyout pads the rest on
        /// the right, e.g. width 400 gives a right padding of 400 - 320 = 80.
        /// </summary>
        private const double _FlyoutPadding = 0.8;
        /// <summary>
        /// Duration in milliseconds shared by the flyout scale/slide and every panel slide.
        /// </summary>
        private const uint _FlyoutSpeed = 200;
        /// <summary>
        /// Set once in SetFlyout as 0.75 of vwMain's width, e.g. 400 gives a 300 slide to the right
        /// when the menu opens.
        /// </summary>
        private double _FlyoutTranslationX;
        private const double _FlyoutTranslationXScale = 0.75;
        /// <summary>
        /// Resting scale and X of vwMain, captured before any toggle so closing the menu can
        /// restore them.
        /// </summary>
        private double _PageSize;
        /// <summary>
        /// Multiplier applied to the resting scale while the menu is open, e.g. 1.0 becomes 0.9.
        /// </summary>
        private const double _PageScale = 0.9;
        private double _PagePositionX;
        /// <summary>
        /// Flipped at the end of each ToggleMenu; the animations are not awaited, so a second
        /// toggle simply reverses direction from wherever they are.
        /// </summary>
        private bool _IsFlyoutOpen;
        #endregion

        #region Pagine e visibilità
        /// <summary>
        /// Y where content panels rest when shown; logon and card panels rest at 0 instead.
        /// </summary>
        private const int _PageOffsetY = 55;
        /// <summary>
        /// Extra margin past a panel's own height when it is parked off screen, e.g. height 700
        /// parks contents at 800 and logon at -800.
        /// </summary>
        private const int _PageOffsetOutScreen = 100;
        #endregion

        string result;

        /// <summary>
        /// Called from the constructor without awaiting, so the page appears while Start is still
        /// loading.
        /// </summary>
        private async void Initialize()
        {
            _PageSize = vwMain.Scale;
            _PagePositionX = vwMain.TranslationX;
            // Panel sizes are not known until the first layout pass, so the parking and flyout
            // geometry wait for each panel's first SizeChanged.
            vwMain.SizeChanged += OnMainContent_SizeChanged;
            vwLogon.SizeChanged += OnLogon_SizeChanged;
            vwContents.SizeChanged += OnContents_SizeChanged;

            this.SetIPhoneSafeArea();

            await Start();
        }

        /// <summary>
        /// Also rerun by the refresh button; it shows the preloader for the whole load and hides it
        /// on both outcomes.
        /// </summary>
        private async Task Start()
        {
            vwPreloader.IsRunning = true;
            vwPreload.IsVisible = true;

            // Loading runs on a worker thread so the preloader keeps animating; the code after the
            // await touches views again.
            await Task.Run(async () =>
            {
                await Wrapper.Instance.LoadStartData();
            });

            if (Wrapper.Instance.isReady)
            {
                vwMenu.Start();
                vwHome.Start();
                // Handles a notification id that arrives while the page is loading; if the
                // constructor already consumed it, this finds no key and does nothing.
                ShowNotification();

                vwError.IsVisible = false;
            }
            else
            {
                vwError.IsVisible = true;
            }

            vwPreloader.IsRunning = false;
            vwPreload.IsVisible = false;

            viewModel = new MainViewModel();
            BindingContext = viewModel;
        }

        /// <summary>
        /// Only the one-shot vwMain size handler calls this, so later resizes keep the first
        /// measured geometry.
        /// </summary>
        private void SetFlyout()
        {
            _FlyoutTranslationX = vwMain.Width * _FlyoutTranslationXScale;

            // The padding is applied only when the background holds exactly one child and that
            // child is a Layout.
            if (vwBackground.Children.Count == 1 && vwBackground.Children[0] is Layout)
            {
                double rightPadding = vwBackground.Width - (vwBackground.Width * _FlyoutPadding);
                (vwBackground.Children[0] as Layout).Padding = new Thickness(0, 0, rightPadding, 0);
            }
        }

        private void SetLogon()
        {
            // A zero duration makes this an instant jump above the top edge, leaving the logon
            // panel hidden until navigation slides it to 0.
            vwLogon.TranslateTo(0, -(vwLogon.Height + _PageOffsetOutScreen), 0);
        }

        private void SetContent()
        {
            // Instantly parks the contents panel below the bottom edge.
            vwContents.TranslateTo(0, vwContents.Height + _PageOffsetOutScreen, 0);
        }

        /// <summary>
        /// Opening shrinks vwMain to 0.9 of its resting scale, slides it right by
        /// _FlyoutTranslationX and rounds its corners. Closing restores the captured scale and X
        /// and squares the corners. Y follows the background's TranslationY in both cases.
        /// </summary>
        private void ToggleMenu()
        {
            if (_IsFlyoutOpen)
            {
                vwMain.ScaleTo(_PageSize, _FlyoutSpeed);
                vwMain.TranslateTo(_PagePositionX, vwBackground.TranslationY, _FlyoutSpeed);
                vwMain.CornerRadius = 0;
            }
            else
            {
                vwMain.ScaleTo(_PageSize * _PageScale, _FlyoutSpeed);
                vwMain.TranslateTo(vwBackground.TranslationX + _FlyoutTranslationX, vwBackground.TranslationY, _FlyoutSpeed);
                vwMain.CornerRadius = _FlyoutCornerRadius;
            }

            _IsFlyoutOpen = !_IsFlyoutOpen;
        }

        private void ToggleLogon()
        {
            // Refreshes home before popping the logon entry, so home has current data when it is
            // revealed.
            vwHome.Sincro();
            NavigateToPreviousDestination();
        }

        /// <summary>
        /// Logon and Card share vwLogon, and every content-style destination shares vwContents.
        /// ExternalWebview and QRReader return null, as do destinations with no case, such as
        /// DialComposer and MailComposer.
        /// </summary>
        private Model.IView GetDestinationView()
        {
            Model.IView view = null;

            switch (Navigator.Instance.CurrentDestination.Destination)
            {
                case Model.Type.Destination.Home:
                    view = vwHome;
                    break;

                case Model.Type.Destination.Logon:
                    view = vwLogon;
                    break;
                case Model.Type.Destination.Card:
                    view = vwLogon;
                    break;

                case Model.Type.Destination.ContentsList:
                    view = vwContents;
                    break;
                case Model.Type.Destination.ContentDetail:
                    view = vwContents;
                    break;
                case Model.Type.Destination.ContentAttachment:
                    view = vwContents;
                    break;
                case Model.Type.Destination.Webview:
                    view = vwContents;
                    break;
                case Model.Type.Destination.Notify:
                    view = vwContents;
                    break;
                case Model.Type.Destination.NotifyDetail:
                    view = vwContents;
                    break;
                case Model.Type.Destination.Message:
                    view = vwContents;
                    break;
                case Model.Type.Destination.Companies:
                    view = vwContents;
                    break;
                case Model.Type.Destination.CompanyDetail:
                    view = vwContents;
                    break;
                case Model.Type.Destination.Movements:
                    view = vwContents;
                    break;

                case Model.Type.Destination.ExternalWebview:
                    view = null;
                    break;

                case Model.Type.Destination.QRReader:
                    view = null;
                    break;
            }

            return view;
        }

        /// <summary>
        /// Reads the entry below the top of the stack (comeback) and the current one. Only when
        /// their kinds differ does it slide a panel in or run an action destination. In every other
        /// case it just calls Sincro on the mapped view.
        /// </summary>
        private async void NavigateToCurrentDestination()
        {
            Model.Navigation comeback = Navigator.Instance.GetLastDestination();
            Model.Navigation destination = Navigator.Instance.CurrentDestination;

            Model.IView nextView = GetDestinationView();

            // The comparison is on Destination kind only, e.g. ContentsList to ContentDetail still
            // runs the slide, but vwContents is already at 55, so nothing visibly moves.
            if (comeback.Destination != destination.Destination)
            {
                // For action destinations this cast yields null; those cases return before the
                // view is used.
                View view = (View)nextView;
                switch (Navigator.Instance.CurrentDestination.Destination)
                {
                    case Model.Type.Destination.ContentsList:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.ContentDetail:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.ContentAttachment:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Webview:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Notify:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.NotifyDetail:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Message:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Companies:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.CompanyDetail:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Movements:
                        await view.TranslateTo(0, _PageOffsetY, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Logon:
                        // Logon and card panels slide to the very top, unlike content panels,
                        // which stop at _PageOffsetY.
                        await view.TranslateTo(0, 0, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Card:
                        await view.TranslateTo(0, 0, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.ExternalWebview:
                        // The browser launch is awaited, then the ExternalWebview entry is popped
                        // so the stack returns to the page that requested it.
                        await NavigateToExternalWeb();
                        NavigateToPreviousDestination();
                        return;
                    case Model.Type.Destination.DialComposer:
                        // If the device cannot dial, nothing happens, but the DialComposer entry
                        // is still popped.
                        MakePhoneCall();
                        NavigateToPreviousDestination();
                        return;
                    case Model.Type.Destination.MailComposer:
                        SendMail();
                        NavigateToPreviousDestination();
                        return;
                    case Model.Type.Destination.QRReader:
                        // DecodeQR is not awaited, so the QRReader entry is popped while the
                        // scanner is still open; the scan outcome is handled later inside
                        // DecodeQR.
                        DecodeQR();
                        NavigateToPreviousDestination();
                        return;
                }
            }
            // Reached for Home, logon and content destinations, and whenever the kind did not
            // change.
            nextView.Sincro();
        }

        /// <summary>
        /// Slides the current panel off screen when the kind differs from the entry below: logon
        /// and card go up, contents go down. It then pops the stack and shows the new top through
        /// NavigateToCurrentDestination. The slide-out is not awaited, so it overlaps the next
        /// panel's slide-in.
        /// </summary>
        private void NavigateToPreviousDestination()
        {
            Model.Navigation comeback = Navigator.Instance.GetLastDestination();
            Model.Navigation destination = Navigator.Instance.CurrentDestination;

            Model.IView nextView = GetDestinationView();

            if (comeback.Destination != destination.Destination)
            {
                View view = (View)nextView;
                switch (Navigator.Instance.CurrentDestination.Destination)
                {
                    case Model.Type.Destination.Logon:
                        view.TranslateTo(0, -(view.Height + _PageOffsetOutScreen), _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Card:
                        view.TranslateTo(0, -(view.Height + _PageOffsetOutScreen), _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.ContentsList:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.ContentDetail:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.ContentAttachment:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Webview:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Notify:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.NotifyDetail:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Message:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Companies:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.CompanyDetail:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                    case Model.Type.Destination.Movements:
                        view.TranslateTo(0, view.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                        break;
                }
            }

            // The pop must follow the slide-out, because GetDestinationView reads the current
            // destination and would otherwise pick the panel being returned to.
            Navigator.Instance.ComeBack();
            NavigateToCurrentDestination();
        }

        /// <summary>
        /// Slides the panel of the current destination off screen, then resets Navigator to home.
        /// It does not call NavigateToCurrentDestination, so home's Sincro is not run here. If the
        /// current destination is Home, no case matches and nothing moves.
        /// </summary>
        private void NavigateToHome()
        {
            Model.Navigation destination = Navigator.Instance.CurrentDestination;

            // Resolved before GoToHome, which changes the current destination.
            View prevView = (View)GetDestinationView();
            switch (Navigator.Instance.CurrentDestination.Destination)
            {
                case Model.Type.Destination.Logon:
                    prevView.TranslateTo(0, -(prevView.Height + _PageOffsetOutScreen), _FlyoutSpeed);
                    break;
                case Model.Type.Destination.Card:
                    prevView.TranslateTo(0, -(prevView.Height + _PageOffsetOutScreen), _FlyoutSpeed);
                    break;
                case Model.Type.Destination.ContentsList:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.ContentDetail:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.ContentAttachment:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.Webview:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.Notify:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.NotifyDetail:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.Message:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.Companies:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.CompanyDetail:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
                case Model.Type.Destination.Movements:
                    prevView.TranslateTo(0, prevView.Height + _PageOffsetOutScreen, _FlyoutSpeed);
                    break;
            }
            Navigator.Instance.GoToHome();
        }

        /// <summary>
        /// Shows an alert only when the status is Denied; the message says that viewing the web
        /// page requires enabling data tracking consent.
        /// </summary>
        private async void ManageTrackingPermission(PermissionStatus status)
        {
            if (status == PermissionStatus.Denied)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Per visualizzare la pagina web devi abilitare il consenso al tracciamento dei dati", "Chiudi");
            }
        }

        private async Task NavigateToExternalWeb()
        {
            // The current destination's action string is used as the URL.
            await Browser.OpenAsync(Navigator.Instance.CurrentDestination.action, BrowserLaunchMode.SystemPreferred);
        }

        private void MakePhoneCall()
        {
            // The current destination's action string is used as the number to dial; the call is
            // skipped when the device reports it cannot dial.
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(Navigator.Instance.CurrentDestination.action);
        }

        private void SendMail()
        {
            // The action string is used as the recipient; the send is skipped when the device
            // reports it cannot send email.
            var emailMessenger = CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail)
                emailMessenger.SendEmail(Navigator.Instance.CurrentDestination.action);
        }

        /// <summary>
        /// Shares the result field with StartQRReader; it is cleared first so a cancelled scan
        /// cannot reuse an earlier value.
        /// </summary>
        private async void DecodeQR()
        {
            result = "";
            await StartQRReader();
            if(Uri.TryCreate(result, UriKind.Absolute, out _))
            {
                // Scanned text that reads as an absolute URL is pushed as an ExternalWebview
                // destination and opened in the system browser; other text opens nothing.
                // Stepping back afterwards pops that entry.
                Navigator.Instance.NavigateTo(Model.Type.Destination.ExternalWebview, result);
                await NavigateToExternalWeb();

                NavigateToPreviousDestination();
            }
        }

        /// <summary>
        /// A null scan result (for example a cancelled scan) leaves result empty, and an empty
        /// string fails the absolute-URI check in DecodeQR.
        /// </summary>
        private async Task StartQRReader()
        { 
            var scanner = new MobileBarcodeScanner();
            var scanResult = await scanner.Scan();

            if (scanResult != null)
            {
                result = scanResult.ToString();
            }
            else
            {
                result = "";
            }
        }

        /// <summary>
        /// Lets the user rerun the full load, for example from the error panel shown when the data
        /// was not ready.
        /// </summary>
        private async void cmdRefresh_Clicked(object sender, EventArgs e)
        {
            await Start();
        }

        #region Eventi sistema
        /// <summary>
        /// Returns true to consume the hardware back press while Navigator has history, popping one
        /// level. Otherwise it falls back to the default behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Navigator.Instance.CanGoBack())
            {
                NavigateToPreviousDestination();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
        #endregion

        #region Eventi visuali
        private void OnMainContent_SizeChanged(object sender, EventArgs e)
        {
            // Unsubscribing first makes the flyout geometry a one-time setup; the two size
            // handlers below follow the same pattern for their panels.
            vwMain.SizeChanged -= OnMainContent_SizeChanged;
            SetFlyout();
        }

        private void OnLogon_SizeChanged(object sender, EventArgs e)
        {
            vwLogon.SizeChanged -= OnLogon_SizeChanged;
            SetLogon();
        }

        private void OnContents_SizeChanged(object sender, EventArgs e)
        {
            vwContents.SizeChanged -= OnContents_SizeChanged;
            SetContent();
        }
        #endregion

        #region Eventi componenti
        private void vwBackground_Swiped(object sender, SwipedEventArgs e)
        {
            // Background and home swipes both call ToggleMenu, so the same gesture both opens and
            // closes the menu.
            ToggleMenu();
        }
        #endregion

        #region Eventi controlli utente
        //Menu
        private void vwMenu_NavigateTo(object sender, EventArgs e)
        {
            // A menu selection toggles the flyout closed, then shows whatever destination is now
            // current.
            ToggleMenu();
            NavigateToCurrentDestination();
        }

        //Home
        private void vwHome_ToggleMenu(object sender, EventArgs e)
        {
            ToggleMenu();
        }

        private void vwHome_NavigateTo(object sender, EventArgs e)
        {
            NavigateToCurrentDestination();
        }

        private void vwHome_Swiped(object sender, SwipedEventArgs e)
        {
            ToggleMenu();
        }

        //Logon
        private void vwLogon_ToggleLogon(object sender, EventArgs e)
        {
            ToggleLogon();
        }

        private void vwLogon_ComeBack(object sender, EventArgs e)
        {
            NavigateToPreviousDestination();
        }

        //Contents
        private void vwContents_NavigateTo(object sender, EventArgs e)
        {
            NavigateToCurrentDestination();
        }

        private void vwContents_ComeBack(object sender, EventArgs e)
        {
            NavigateToPreviousDestination();
        }

        private void vwContents_GoToHome(object sender, EventArgs e)
        {
            NavigateToHome();
        }
        #endregion

        private void vwLogon_NavigateTo(object sender, EventArgs e)
        {
            NavigateToCurrentDestination();
        }

        private void vwContents_GoToLogon(object sender, EventArgs e)
        {
            // Slides the contents panel out and resets to home, then pushes Logon with an empty
            // action and slides the logon panel in. The call order matters because NavigateToHome
            // reads the destination before GoToHome changes it.
            NavigateToHome();

            Navigator.Instance.NavigateTo(Model.Type.Destination.Logon, "");
            
            NavigateToCurrentDestination();
        }

        #region Constructor
        public MainPage()
        {
            // InitializeComponent must run first, because Initialize reads the named views it
            // creates.
            InitializeComponent();
            Initialize();

            // Initialize runs synchronously only up to Start's first await, so this usually
            // consumes a pending id before Start's own ShowNotification. Because ShowNotification
            // removes the key before its first await, only one of the two calls navigates.
            if (Application.Current.Properties.ContainsKey("idNotification"))
            {
                ShowNotification();
            }
        }
        #endregion

        /// <summary>
        /// Removes and persists the removal of the id before navigating, so a stored notification
        /// opens only once. The id is pushed as the NotifyDetail action and the contents panel
        /// slides in.
        /// </summary>
        public async void ShowNotification()
        {
            if (Application.Current.Properties.ContainsKey("idNotification"))
            {
                string idNotification = (string)Application.Current.Properties["idNotification"];

                Application.Current.Properties.Remove("idNotification");
                await Application.Current.SavePropertiesAsync();

                Navigator.Instance.NavigateTo(Model.Type.Destination.NotifyDetail, idNotification);

                NavigateToCurrentDestination();
            }
        }
    }
}
