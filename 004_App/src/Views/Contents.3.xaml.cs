using App.Controller;
using App.LocalServices;
using App.LocalServices.InAppNotifications;
using App.LocalServices.Navigation;
using App.LocalServices.SpecialFunctions;
using App.Model;
using App.Model.Events;
using App.Singletons;
using Core.Model;
using Core.SDK.Instance;
using Core.SDK.Session;
using Core.Utils;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contents : ContentView, IView
    {

        //***********************************
        // Constructor
        //***********************************
        public Contents()
        {
            // Item templates are assigned after InitializeComponent, so they replace any
            // ItemTemplate the XAML may set on lvwList and lvwNotifyList.
            InitializeComponent();
            lvwList.ItemTemplate = CreateListItemTemplate();
            lvwNotifyList.ItemTemplate = CreateNotifyItemTemplate();
        }

        //***********************************
        // Publics
        //***********************************
        public void Redraw(Entities Arguments = null)
        { }

        //***********************************
        // Layout
        //***********************************
        DataTemplate CreateListItemTemplate()
        {
            // The factory runs once per cell the list creates, so each row gets its own Image,
            // Label and StackLayout; nothing here is shared between rows.
            return new DataTemplate(() =>
            {
                Image image = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // Bindings resolve against each item's BindingContext by property name, so items
                // must expose "Image" and "Label"; a missing property leaves the view empty
                // without raising an error.
                image.SetBinding(Image.SourceProperty, "Image");

                Label label = new Label
                {
                    Margin = new Thickness(5, 5, 10, 0),
                    TextColor = Color.FromHex("#434343")
                };
                label.SetBinding(Label.TextProperty, "Label");

                StackLayout layout = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 10),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                layout.Children.Add(image);
                layout.Children.Add(label);

                return new ViewCell { View = layout };
            });
        }

        DataTemplate CreateNotifyItemTemplate()
        {
            // Notification rows always show the fixed "notify_dark" icon, with the date above the
            // text and nothing bound from the item for the image.
            return new DataTemplate(() =>
            {
                Image image = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = "notify_dark",
                    Margin = new Thickness(10, 0, 0, 0)
                };

                // The negative top margins on the date and text labels pull the two lines closer
                // together so they read as one block beside the icon.
                Label lblDate = new Label
                {
                    Margin = new Thickness(5, -3, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    TextColor = Color.DarkGray
                };
                // Items must expose "SendDate" and "Label"; the date is shown in whatever text
                // form the binding produces from that value.
                lblDate.SetBinding(Label.TextProperty, "SendDate");

                Label lblText = new Label
                {
                    Margin = new Thickness(5, -7, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                    TextColor = Color.FromHex("#434343")
                };
                lblText.SetBinding(Label.TextProperty, "Label");

                StackLayout texts = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                texts.Children.Add(lblDate);
                texts.Children.Add(lblText);

                StackLayout layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 10, 0, 10)
                };
                layout.Children.Add(image);
                layout.Children.Add(texts);

                return new ViewCell { View = layout };
            });
        }

        //***********************************
        // Eventos Botões
        //***********************************
        
        void cmdComeBack_Clicked(System.Object sender, System.EventArgs e)
        {
            if (Naveg != null)
                Naveg.CallBackBtn();

        }
        void cmdHomePage_Clicked(System.Object sender, System.EventArgs e)
        {
            if (Naveg != null)
                Naveg.NavigateToMenu();
        }
        async void cmdButton1_Clicked(System.Object sender, System.EventArgs e)
        {
            // A null client gives an empty code, and Convert.ToString turns a null Global1 into an
            // empty string too, so either case skips the dialog and the QR read entirely.
            string pCom = client == null ? "" : Convert.ToString(client.Global1);
            bool perg = true;

            if (!string.IsNullOrEmpty(pCom))
            {
                // The QR read starts only after the user confirms the redirect notice; declining
                // leaves the screen unchanged.
                perg = PublicUtils.ConfirmDialog("Ao comprar, parte do valor "
                                + "será doado para um instituto da sua escolha. "
                                + "Você será redirecionado para o site.");
                if (perg)
                {
                    // Being async void, any exception thrown by ReadQrCode is raised on the UI
                    // context rather than returned to the button's caller.
                    await ReadQrCode(3, pCom);
                }
            }
            
        }
        void cmdButton2_Clicked(System.Object sender, System.EventArgs e)
        {
            // Unlike the back, home and password buttons, this handler does not check Naveg for
            // null before using it.
            if (logged)
            {
                Naveg.NavigateToContents();
            }
            else
            {
                Naveg.NavigateToLogon();
            }
        }
        void cmdButton3_Clicked(System.Object sender, System.EventArgs e)
        {
            if (Naveg != null)
                Naveg.ViewButtons(passWord: true);
        }
        void lvwList_Clicked(System.Object sender, System.EventArgs e)
        {
            ViewArguments(3);
        }
        void lvwList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }
        void lvwNotifyList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }
        void cmdDetails_Clicked(System.Object sender, System.EventArgs e)
        {
            ViewNotifyArguments(1);
        }
        async void cmdMaps_Clicked(System.Object sender, System.EventArgs e)
        {
            // The address is built as "street, number"; a null Adress or Number becomes empty text
            // in the interpolation, which can leave a bare ", " in what is passed to the map.
            String address = $"{ClientCompany.Adress}, {ClientCompany.Number}";
            // Place name
            string placeName = ClientCompany.CompanyName;
            // Navigate driving
            await NavigationMaps.NavigateTo(placeName, address, NavigationType.Driving);
        }
        void cmdWebsite_Clicked(System.Object sender, System.EventArgs e)
        {
            // The website, Facebook and Youtube buttons share WebIntegration, each passing its own
            // link together with the same Integrations value.
            WebIntegration(ClientCompany.WebSite, ClientCompany.Integrations);
        }
        void cmdFacebook_Clicked(System.Object sender, System.EventArgs e)
        {
            WebIntegration(ClientCompany.Facebook, ClientCompany.Integrations);
        }
        void cmdYoutube_Clicked(System.Object sender, System.EventArgs e)
        {
            WebIntegration(ClientCompany.Youtube, ClientCompany.Integrations);
        }
        void cmdPhone_Clicked(System.Object sender, System.EventArgs e)
        {
            ((IPhoneWhatsAppText)DependencyService.Get(typeof(IPhoneWhatsAppText)))
                                                .CallService(ClientCompany.Phone);

        }
        void cmdEmail_Clicked(System.Object sender, System.EventArgs e)
        {
            CompanyEmail email = new CompanyEmail();
            // The mail form is shown as a WebViewSource inside the app's web view rather than
            // handed to a separate mail client from here.
            WebViewSource source = email.ShowMailForm(ClientCompany.Email);
            ViewWebView(source);
        }

        void cmdGoToLogon_Clicked(System.Object sender, System.EventArgs e)
        {
            // This goes through App.Navigator directly instead of Naveg, unlike cmdButton2 which
            // uses Naveg for the same logon navigation.
            App.Navigator.NavigateToLogon();
        }

        void lvwMovements_Clicked(System.Object sender, System.EventArgs e)
        {
            ViewArguments(4);
        }
        void lvwMovements_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }


        void lvwCompanyList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }
        void cmdDetail_Clicked(System.Object sender, System.EventArgs e)
        {
            // The details button performs a logout rather than opening details.
            LogOut();
        }
    }
}
