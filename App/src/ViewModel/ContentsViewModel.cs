/*
 * Drives one content screen whose mode comes from the navigator's current destination. Load resets
 * all bound state and then dispatches to a loader, which fetches a content list, a single content,
 * an attachment, notifications or companies, or wraps the cached movements. Each fetching loader
 * calls a Core.SDK wrapper inside Task.Run and fills the bound collection or item. After that it
 * sets the IsVisible flags, HasNotResult and IsBusy that the view binds to. Ids, the card, app
 * settings and the current action string are read from the app-wide wrapper and navigator
 * singletons. Those singletons must already point at the intended destination when Load runs.
 */
using Core.Model;
using Core.SDK;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace App.ViewModel
{
    class ContentsViewModel : BaseViewModel
    {

        #region Private Properties

        /// <summary>
        /// Backing fields for the bound properties below. Writing a field directly skips
        /// NotifyPropertyChanged, so values the view should see must go through the public setter.
        /// </summary>
        private ObservableCollection<ContentsModel> _Rows { get; set; }
        private ContentsModel _Content { get; set; }
        private string _ContentUrl { get; set; }
        private bool _IsBusy { get; set; }
        private bool _IsVisibleList { get; set; }
        private bool _IsVisibleContent { get; set; }
        private bool _IsVisibleGallery { get; set; }
        private bool _IsVisibleDetail { get; set; }
        private bool _IsVisibleWebView { get; set; }
        private ObservableCollection<NotifyModel> _NotifyList { get; set; }
        private bool _IsVisibleNotifyList { get; set; }
        private NotifyModel _Notify { get; set; }
        private bool _IsVisibleNotifyDetail { get; set; }
        private bool _IsVisibleNotifyAction { get; set; }
        private bool _BlockContent { get; set; }
        private bool _IsVisibleCompanyList { get; set; }
        private ObservableCollection<CompanyModel> _CompanyList { get; set; }
        private CompanyModel _Company { get; set; }
        private bool _IsVisibleCompanyDetail { get; set; }
        private bool _HasNotResult { get; set; }
        private bool _IsVisibleMovements { get; set; }
        private ObservableCollection<MovementsViewModel> _Movements { get; set; }
        private bool _ShowConsole { get; set; }
        private bool _Button1Visible { get; set; }
        private bool _Button2Visible { get; set; }
        private bool _Button3Visible { get; set; }
        private bool _Button4Visible { get; set; }
        private string _Button1Image { get; set; }
        private string _Button2Image { get; set; }
        private string _Button3Image { get; set; }
        private string _Button4Image { get; set; }

        #endregion

        #region Property

        /// <summary>
        /// Initialize sets this true, and loaders clear it on their success paths. It stays true on
        /// paths that never clear it, such as the in-app web view or a null result.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Shows the loaded card's Account when a card exists, otherwise the app's Label.
        /// </summary>
        public string AppName 
        {
            get
            {
                if (Control.Wrapper.Instance.Card != null)
                {
                    return Control.Wrapper.Instance.Card.Account;
                }

                return Control.Wrapper.Instance.App.Label;
            }
        }

        /// <summary>
        /// List and ListAttachments add to the collection that Initialize created instead of
        /// replacing it, so the view receives each added row through the collection's own
        /// notifications.
        /// </summary>
        public ObservableCollection<ContentsModel> Rows
        {
            get { return _Rows; }
            set
            {
                _Rows = value;
                NotifyPropertyChanged("Rows");
            }
        }

        /// <summary>
        /// Set by Get, or by GetAttachment, which assigns a ContentAttachmentModel here. That
        /// compiles only because it is assignable to ContentsModel.
        /// </summary>
        public ContentsModel Content
        {
            get { return _Content; }
            set
            {
                _Content = value;
                NotifyPropertyChanged("Content");
            }
        }

        /// <summary>
        /// The URL shown in the in-app web view. Only LoadWebContent and attachment layouts 3 and 5
        /// set it, and Initialize does not reset it.
        /// </summary>
        public string ContentUrl
        {
            get { return _ContentUrl; }
            set
            {
                _ContentUrl = value;
                NotifyPropertyChanged("ContentUrl");
            }
        }

        public bool IsVisibleList
        {
            get { return _IsVisibleList; }
            set
            { 
                _IsVisibleList = value;
                NotifyPropertyChanged("IsVisibleList");
            }
        }

        public bool IsVisibleContent
        {
            get { return _IsVisibleContent; }
            set
            {
                _IsVisibleContent = value;
                NotifyPropertyChanged("IsVisibleContent");
            }
        }

        public bool IsVisibleGallery
        {
            get { return _IsVisibleGallery; }
            set
            {
                _IsVisibleGallery = value;
                NotifyPropertyChanged("IsVisibleGallery");
            }
        }

        public bool IsVisibleDetail
        {
            get { return _IsVisibleDetail; }
            set
            {
                _IsVisibleDetail = value;
                NotifyPropertyChanged("IsVisibleDetail");
            }
        }

        public bool IsVisibleWebView
        {
            get { return _IsVisibleWebView; }
            set
            {
                _IsVisibleWebView = value;
                NotifyPropertyChanged("IsVisibleWebView");
            }
        }

        public ObservableCollection<NotifyModel> NotifyList
        {
            get { return _NotifyList; }
            set
            {
                _NotifyList = value;
                NotifyPropertyChanged("NotifyList");
            }
        }

        public bool IsVisibleNotifyList
        {
            get { return _IsVisibleNotifyList; }
            set
            {
                _IsVisibleNotifyList = value;
                NotifyPropertyChanged("IsVisibleNotifyList");
            }
        }

        public NotifyModel Notify
        {
            get { return _Notify; }
            set
            {
                _Notify = value;
                NotifyPropertyChanged("Notify");
            }
        }

        public bool IsVisibleNotifyDetail
        {
            get { return _IsVisibleNotifyDetail; }
            set
            {
                _IsVisibleNotifyDetail = value;
                NotifyPropertyChanged("IsVisibleNotifyDetail");
            }
        }
        /// <summary>
        /// Set only by GetNotify, true when the notification has a non-zero IdDestination.
        /// Initialize does not reset it.
        /// </summary>
        public bool IsVisibleNotifyAction
        {
            get { return _IsVisibleNotifyAction; }
            set
            {
                _IsVisibleNotifyAction = value;
                NotifyPropertyChanged("IsVisibleNotifyAction");
            }
        }

        /// <summary>
        /// Get sets this true when the loaded content is Reserved and the wrapper reports no
        /// authenticated user, and false otherwise.
        /// </summary>
        public bool BlockContent
        {
            get { return _BlockContent; }
            set
            {
                _BlockContent = value;
                NotifyPropertyChanged("BlockContent");
            }
        }

        public bool IsVisibleCompanyList
        {
            get { return _IsVisibleCompanyList; }
            set
            {
                _IsVisibleCompanyList = value;
                NotifyPropertyChanged("IsVisibleCompanyList");
            }
        }

        public ObservableCollection<CompanyModel> CompanyList
        {
            get { return _CompanyList; }
            set
            {
                _CompanyList = value;
                NotifyPropertyChanged("CompanyList");
            }
        }

        public CompanyModel Company
        {
            get { return _Company; }
            set
            {
                _Company = value;
                NotifyPropertyChanged("Company");
            }
        }


        public bool IsVisibleCompanyDetail
        {
            get { return _IsVisibleCompanyDetail; }
            set
            {
                _IsVisibleCompanyDetail = value;
                NotifyPropertyChanged("IsVisibleCompanyDetail");
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification. Initialize, List and LoadWebContent
        /// set it true, and no code here sets it false.
        /// </summary>
        public bool HasNotTrackingPermission { get; set; }

        /// <summary>
        /// Starts true in Initialize. Detail loaders clear it on success, and list loaders set it
        /// to the inverse of their visibility flag.
        /// </summary>
        public bool HasNotResult
        {
            get { return _HasNotResult; }
            set
            {
                _HasNotResult = value;
                NotifyPropertyChanged("HasNotResult");
            }
        }

        public bool IsVisibleMovements
        {
            get { return _IsVisibleMovements; }
            set
            {
                _IsVisibleMovements = value;
                NotifyPropertyChanged("IsVisibleMovements");
            }
        }

        public ObservableCollection<MovementsViewModel> Movements
        {
            get { return _Movements; }
            set
            {
                _Movements = value;
                NotifyPropertyChanged("Movements");
            }
        }

        public bool ShowConsole
        {
            get { return _ShowConsole; }
            set
            {
                _ShowConsole = value;
                NotifyPropertyChanged("ShowConsole");
            }
        }

        /// <summary>
        /// Get sets the four visibility flags and four image names from the content's four button
        /// destinations. A destination of 0 hides its button.
        /// </summary>
        public bool Button1Visible
        {
            get { return _Button1Visible; }
            set
            {
                _Button1Visible = value;
                NotifyPropertyChanged("Button1Visible");
            }
        }

        public bool Button2Visible
        {
            get { return _Button2Visible; }
            set
            {
                _Button2Visible = value;
                NotifyPropertyChanged("Button2Visible");
            }
        }

        public bool Button3Visible
        {
            get { return _Button3Visible; }
            set
            {
                _Button3Visible = value;
                NotifyPropertyChanged("Button3Visible");
            }
        }

        public bool Button4Visible
        {
            get { return _Button4Visible; }
            set
            {
                _Button4Visible = value;
                NotifyPropertyChanged("Button4Visible");
            }
        }

        public string Button1Image
        {
            get { return _Button1Image; }
            set
            {
                _Button1Image = value;
                NotifyPropertyChanged("Button1Image");
            }
        }

        public string Button2Image
        {
            get { return _Button2Image; }
            set
            {
                _Button2Image = value;
                NotifyPropertyChanged("Button2Image");
            }
        }

        public string Button3Image
        {
            get { return _Button3Image; }
            set
            {
                _Button3Image = value;
                NotifyPropertyChanged("Button3Image");
            }
        }

        public string Button4Image
        {
            get { return _Button4Image; }
            set
            {
                _Button4Image = value;
                NotifyPropertyChanged("Button4Image");
            }
        }

        public bool IsExternalUrl { get; set; }

        /// <summary>
        /// True when a card with a non-zero Id is loaded. A missing card falls back to 0, which
        /// converts to false.
        /// </summary>
        public bool IsAuthenticathed 
        {
            get
            {
                return Convert.ToBoolean(Control.Wrapper.Instance.Card?.Id ?? 0);
            }
        }

        /// <summary>
        /// Computes the balance on every read from all cached movements. Direction true subtracts
        /// and false adds, so a movement of 50 plus a true-direction movement of 20 gives "30"
        /// followed by the credit label.
        /// </summary>
        public string Credit
        {
            get
            {
                double result = 0;
                foreach (MovementsModel item in Control.Wrapper.Instance.Movements)
                {
                    if (item.Direction)
                    {
                        result -= item.Value;
                    }
                    else
                    {
                        result += item.Value;
                    }
                }             

                return result.ToString() + " " + Control.Wrapper.Instance.App.CreditLabel;
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Resets collections, selected items and flags to their empty state and sets IsBusy true.
        /// The constructor calls it and Load calls it again, so state from the previous destination
        /// does not survive. ContentUrl, IsVisibleNotifyAction and the four button images are not
        /// reset.
        /// </summary>
        private void Initialize()
        {
            Rows = new ObservableCollection<ContentsModel>();
            Content = null;
            IsBusy = true;
            IsVisibleList = false;
            IsVisibleContent = false;
            IsVisibleGallery = false;
            IsVisibleDetail = false;
            IsVisibleWebView = false;
            NotifyList = new ObservableCollection<NotifyModel>();
            IsVisibleNotifyList = false;
            Notify = null;
            IsVisibleNotifyDetail = false;
            BlockContent = false;
            IsVisibleCompanyList = false;
            CompanyList = new ObservableCollection<CompanyModel>();
            Company = null;
            IsVisibleCompanyDetail = false;
            HasNotTrackingPermission = true;
            HasNotResult = true;
            IsVisibleMovements = false;
            Movements = new ObservableCollection<MovementsViewModel>();
            IsExternalUrl = false;
            ShowConsole = false;
            Button1Visible = false;
            Button2Visible = false;
            Button3Visible = false;
            Button4Visible = false;
        }

        /// <summary>
        /// Fetches the content list for the current action string, using the app, card and account
        /// ids from the wrapper.
        /// </summary>
        private async Task List()
        {
            // Clearing before the fetch means a failed request ends with an empty list and the
            // no-result state.
            Rows.Clear();

            // The empty catch discards any exception from the fetch. The finally block still runs
            // and derives the flags from whatever rows were added before the failure.
            try
            {
                // The request and the Rows.Add calls both run inside Task.Run, so the bound
                // collection changes on a thread-pool thread.
                await Task.Run(async () =>
                {
                    var response = await ContentsWrapper.List(Control.Wrapper.Instance.IdApp, Control.Navigator.Instance.CurrentDestination.action, Control.Wrapper.Instance.IdCard, Control.Wrapper.Instance.IdAccount);

                    foreach (ContentsModel item in response.Results)
                    {
                        Rows.Add(item);
                    }
                });
            }
            catch
            {

            }
            finally
            {
                // Convert.ToBoolean on the count makes the list visible for any count above zero.
                // With 0 rows, IsVisibleList is false and HasNotResult becomes true.
                IsVisibleList = Convert.ToBoolean(Rows.Count);
                IsVisibleContent = false;
                HasNotResult = !IsVisibleList;
                IsBusy = false;
                HasNotTrackingPermission = true;
            }                     
        }

        /// <summary>
        /// Lists the attachments of the content whose id is the current action, parsed as an int.
        /// Load calls it directly, and Get calls it for layouts 4 and 5. There is no try block, so
        /// a parse or fetch exception propagates to the awaiting caller.
        /// </summary>
        private async Task ListAttachments()
        {
            await Task.Run(async () =>
            {
                var response = await ContentAttachmentWrapper.List(Int32.Parse(Control.Navigator.Instance.CurrentDestination.action));

                Rows.Clear();

                foreach (ContentsModel item in response.Results)
                {
                    Rows.Add(item);
                }
            });

            IsVisibleList = Convert.ToBoolean(Rows.Count);
            IsVisibleContent = false;
            HasNotResult = !IsVisibleList;
            IsBusy = false;
        }

        /// <summary>
        /// Fetches one content by the numeric action id and chooses the view by its Layout string.
        /// Layout 1 shows the gallery, 2 the detail, and 3 a web page, either in-app or in the
        /// system browser. Layouts 4 and 5 show the attachment list.
        /// </summary>
        private async Task Get()
        {           
            await Task.Run(async () => 
            { 
                var response = await ContentsWrapper.Get(Control.Wrapper.Instance.IdApp, Int32.Parse(Control.Navigator.Instance.CurrentDestination.action));

                Content = response.Result;
            });

            // A null result skips every branch, so the screen keeps the Initialize state: IsBusy
            // and HasNotResult both true.
            if (Content != null)
            {
                IsVisibleContent = true;

                // The layout checks are separate ifs, but one Layout string can equal only one
                // code, so at most one branch runs.
                if (Content.Layout.Equals("1"))
                {
                    IsVisibleGallery = true;
                    IsVisibleDetail = false;
                    IsBusy = false;
                    HasNotResult = false;
                }

                if (Content.Layout.Equals("2"))
                {
                    IsVisibleGallery = false;
                    IsVisibleDetail = true;
                    IsBusy = false;
                    HasNotResult = false;
                }

                if (Content.Layout.Equals("3"))
                {
                    // External content opens through Xamarin.Essentials' Browser and sets
                    // IsExternalUrl. None of the web-view flags are set in this case.
                    if (Content.OpenAsExternalUrl)
                    {
                        IsExternalUrl = true;
                        await Browser.OpenAsync(Content.Url);
                    }
                    else
                    {
                        LoadWebContent(Content.Url);
                    }
                }

                // Layouts 4 and 5 reuse the same action id to list attachments into Rows, and that
                // call also clears IsBusy.
                if (Content.Layout.Equals("4") || Content.Layout.Equals("5"))
                {
                    await ListAttachments();
                }

                // Reads IsAuthenticathed from the wrapper, not from this class's property of the
                // same name, which tests the card Id.
                if (Content.Reserved && !Control.Wrapper.Instance.IsAuthenticathed)
                {
                    BlockContent = true;
                }
                else
                {
                    BlockContent = false;
                }

                // A button destination of 0 converts to false and hides that button. Its image is
                // still looked up through GetButtonImage.
                ShowConsole = Content?.ShowCustomButton ?? false;
                Button1Visible = Convert.ToBoolean(Content?.Button1Destination ?? 0);
                Button2Visible = Convert.ToBoolean(Content?.Button2Destination ?? 0);
                Button3Visible = Convert.ToBoolean(Content?.Button3Destination ?? 0);
                Button4Visible = Convert.ToBoolean(Content?.Button4Destination ?? 0);
                Button1Image = GetButtonImage(Content?.Button1Destination ?? 0);
                Button2Image = GetButtonImage(Content?.Button2Destination ?? 0);
                Button3Image = GetButtonImage(Content?.Button3Destination ?? 0);
                Button4Image = GetButtonImage(Content?.Button4Destination ?? 0);
            }
        }

        /// <summary>
        /// Loads one attachment by the numeric action id and routes it by Layout. Layout 1 shows
        /// the gallery and 2 the detail. Layouts 3 and 5 show Url in the in-app web view. Layout 4
        /// opens Url in the browser, and 6 opens the Attachment value in the browser.
        /// </summary>
        private async Task GetAttachment()
        {
            // A local captured by the lambda, so the result is copied to Content only after the
            // await returns.
            ContentAttachmentModel contentAttachment = null;

            await Task.Run(async () =>
            {
                var response = await ContentAttachmentWrapper.Get(Int32.Parse(Control.Navigator.Instance.CurrentDestination.action));

                contentAttachment = response.Result;

            });

            // Content is assigned even when the result is null. In that case every flag keeps its
            // Initialize value.
            Content = contentAttachment;

            if (contentAttachment != null)
            {
                IsVisibleContent = true;

                // Unlike Get, these branches do not clear the other gallery or detail flag.
                // Initialize has already set both false.
                if (contentAttachment.Layout.Equals("1"))
                {
                    IsVisibleGallery = true;
                    IsBusy = false;
                    HasNotResult = false;
                }

                if (contentAttachment.Layout.Equals("2"))
                {
                    IsVisibleDetail = true;
                    IsBusy = false;
                    HasNotResult = false;
                }

                // Layouts 3 and 5 show the web view but leave IsBusy as Initialize set it.
                if (contentAttachment.Layout.Equals("3"))
                {
                    ContentUrl = contentAttachment.Url;
                    IsVisibleWebView = true;
                    HasNotResult = false;
                }

                if (contentAttachment.Layout.Equals("4"))
                {
                    IsExternalUrl = true;
                    // Content was assigned contentAttachment just above, so this opens the
                    // attachment's Url.
                    await Browser.OpenAsync(Content.Url);
                }

                if (contentAttachment.Layout.Equals("5"))
                {
                    ContentUrl = contentAttachment.Url;
                    IsVisibleWebView = true;
                    HasNotResult = false;
                }

                if (contentAttachment.Layout.Equals("6"))
                {
                    IsExternalUrl = true;
                    await Browser.OpenAsync(contentAttachment.Attachment);
                }
            }
        }

        /// <summary>
        /// Switches the view to the in-app web view for the given URL and hides the gallery and
        /// detail. Get calls it for layout 3, and Load calls it for Webview destinations, where the
        /// action string is the URL. It does not change IsBusy.
        /// </summary>
        private void LoadWebContent(string url)
        {
            HasNotTrackingPermission = true;
            ContentUrl = url;
            IsVisibleContent = true;
            IsVisibleWebView = true;
            IsVisibleGallery = false;
            IsVisibleDetail = false;
            HasNotResult = false;
        }

        /// <summary>
        /// Message destinations also pass the card id to the wrapper. Notify destinations send only
        /// the app and account ids.
        /// </summary>
        private async Task ListNotify()
        {
            await Task.Run(async () =>
            {
                NotifyList.Clear();

                ResponseModel<NotifyModel> notifies = null;
                if (Control.Navigator.Instance.CurrentDestination.Destination == Model.Type.Destination.Message)
                {
                    notifies = await NotifyWrapper.List(Control.Wrapper.Instance.IdApp, Control.Wrapper.Instance.IdCard, Control.Wrapper.Instance.IdAccount);
                }
                else
                {
                    notifies = await NotifyWrapper.List(Control.Wrapper.Instance.IdApp, Control.Wrapper.Instance.IdAccount);
                }

                foreach (NotifyModel item in notifies.Results)
                {
                    NotifyList.Add(item);
                }
            });

            // The list is visible when at least one notification arrived. Otherwise HasNotResult
            // is true.
            IsVisibleNotifyList = Convert.ToBoolean(NotifyList.Count);
            HasNotResult = !IsVisibleNotifyList;            
            IsBusy = false;
        }

        /// <summary>
        /// Loads one notification by the numeric action id. On success it shows the detail, plus
        /// the action button when IdDestination is non-zero.
        /// </summary>
        private async Task GetNotify()
        {
            await Task.Run(async () =>
            {
                var response = await NotifyWrapper.Get(Int32.Parse(Control.Navigator.Instance.CurrentDestination.action));

                Notify = response.Result;

            });

            if (Notify != null)
            {
                IsVisibleNotifyDetail = true;
                IsBusy = false;
                IsVisibleNotifyAction = Convert.ToBoolean(Notify.IdDestination);
                HasNotResult = false;
            }
        }

        /// <summary>
        /// Lists companies for the wrapper's company and account ids. The action string is not
        /// used.
        /// </summary>
        private async Task ListCompany()
        {
            await Task.Run(async () =>
            {
                CompanyList.Clear();

                var response = await CompanyWrapper.List(Control.Wrapper.Instance.IdCompany, Control.Wrapper.Instance.IdAccount);

                foreach (CompanyModel item in response.Results)
                {
                    CompanyList.Add(item);
                }
            });

            IsVisibleCompanyList = Convert.ToBoolean(CompanyList.Count);
            // Reads the backing field, which the property setter on the previous line has just
            // written, so it holds the same value.
            HasNotResult = !_IsVisibleCompanyList;
            IsBusy = false;
        }

        /// <summary>
        /// Passes the action string to CompanyWrapper.Get unparsed, unlike the other detail
        /// loaders, which parse it as an int.
        /// </summary>
        private async Task GetCompany()
        {
            await Task.Run(async () =>
            {
                var response = await CompanyWrapper.Get(Control.Navigator.Instance.CurrentDestination.action);

                Company= response.Result;

            });

            if (Company != null)
            {
                IsVisibleCompanyDetail = true;
                IsBusy = false;
                HasNotResult = false;
            }
        }

        /// <summary>
        /// Wraps each cached movement in its own MovementsViewModel without any request, so it
        /// finishes synchronously. With no movements, HasNotResult stays true.
        /// </summary>
        private void ShowMovements()
        {
            MovementsViewModel item = null;
            foreach (MovementsModel movement in Control.Wrapper.Instance.Movements)
            {
                item = new MovementsViewModel()
                {
                    Movement = movement
                };

                Movements.Add(item);
            }

            IsVisibleMovements = Convert.ToBoolean(Movements.Count);
            HasNotResult = !IsVisibleMovements;
            IsBusy = false;
        }

        /// <summary>
        /// Maps a destination id to an image name. Ids that match no case keep the default "maps".
        /// </summary>
        private string GetButtonImage(int idDestination)
        {
            string result = "maps";

            switch (idDestination)
            {
                case (int)Model.Type.Destination.ExternalUrl:
                case (int)Model.Type.Destination.Webview:
                    result = "globe";
                break;
                case (int)Model.Type.Destination.ContentAttachment:
                    result = "folder";
                break;
                case (int)Model.Type.Destination.ContentDetail:
                    result = "file";
                break;
                case (int)Model.Type.Destination.CardDetailFromConfig:
                    result = "card_dark";
                break;
                case (int)Model.Type.Destination.Notify:
                    result = "list_dark";
                break;
                case (int)Model.Type.Destination.Companies:
                    result = "building_dark";
                break;
                case (int)Model.Type.Destination.Scan:
                    result = "qrcode_dark";
                break;
                // The social-page destinations reuse the globe image of the web destinations.
                case (int)Model.Type.Destination.FacebookPage:
                case (int)Model.Type.Destination.InstagramPage:
                    result = "globe";
                break;
                case (int)Model.Type.Destination.Phone:
                    result = "phone";
                break;
                case (int)Model.Type.Destination.Email:
                    result = "envelope";
                break;
                default:
                break;              
            }

            return result;
        }

        #endregion
        /// <summary>
        /// Shows an alert on the main page only when the status is Denied. Because it is async
        /// void, a caller cannot await the alert.
        /// </summary>
        private async void ManageTrackingPermission(PermissionStatus status)
        {
            if (status == PermissionStatus.Denied)
            {
                await App.Current.MainPage.DisplayAlert("Alert", "Per visualizzare la pagina web devi abilitare il consenso al tracciamento dei dati", "Chiudi");
            }
        }

        #region Constructor

        /// <summary>
        /// Runs Initialize so bindings see non-null collections before Load runs.
        /// </summary>
        public ContentsViewModel()
        {
            Initialize();
        }

        /// <summary>
        /// Reloads the screen for the navigator's current destination. Destinations without a case
        /// keep the Initialize state, with IsBusy true.
        /// </summary>
        public async Task Load()
        {
            Initialize();

            switch (Control.Navigator.Instance.CurrentDestination.Destination)
            {
                case Model.Type.Destination.ContentsList:
                    await List();
                break;
                case Model.Type.Destination.ContentDetail:
                    await Get();
                break;
                case Model.Type.Destination.ContentAttachment:
                    await GetAttachment();
                break;
                case Model.Type.Destination.Webview:
                    // For Webview destinations the action string is the URL itself.
                    LoadWebContent(Control.Navigator.Instance.CurrentDestination.action);
                    break;
                case Model.Type.Destination.Notify:
                case Model.Type.Destination.Message:
                    await ListNotify();
                break;
                case Model.Type.Destination.NotifyDetail:
                    await GetNotify();
                break;
                case Model.Type.Destination.Companies:
                    await ListCompany();
                break;
                case Model.Type.Destination.CompanyDetail:
                    await GetCompany();
                break;
                case Model.Type.Destination.Movements:
                    ShowMovements();
                break;
            }
        }

        #endregion        

    }
}
