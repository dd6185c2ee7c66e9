/*
 * Drives the whole app through the text-rendered Phone. Each Step sends one command line, such as
 * tap, type, swipe, back or show, and returns the screen as text. The tests search that text for
 * labels, rows, alerts and the DIAL, MAIL and BROWSER lines that report what was opened outside
 * the app. One Phone is started lazily and shared by the process, pointed at ApiFixture.Url and a
 * properties file of its own, so the constructor resets everything before each test. Tests that
 * change shared state, such as the store's cards or the email messenger, put it back before they
 * end.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using App.Control;
using Core.SDK;
using Host;
using Plugin.Messaging;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The screen jobs, played on the host stand-in's phone against the API stand-in. The app is
    /// one per process, as on the phone: each test starts it again signed out, on Home.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// A fresh GUID in the temp folder keeps this run's saved properties apart from any other
        /// run. The sign-in test reads this file to check that the PIN was persisted.
        /// </summary>
        static readonly string PropertiesFile = Path.Combine(Path.GetTempPath(), "tests-" + System.Guid.NewGuid() + ".properties.json");
        /// <summary>
        /// Lazy starts the Phone once, on the first test that needs it. Later tests reuse it and
        /// only call Restart.
        /// </summary>
        static readonly System.Lazy<Phone> _Phone = new System.Lazy<Phone>(() =>
        {
            var phone = new Phone();
            phone.Start(ApiFixture.Url, PropertiesFile);
            return phone;
        });

        readonly Phone phone;

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. ApiFixture.Use
        /// comes first because a test may have pointed Handler elsewhere. The saved code and PIN
        /// are removed before Restart, since a restart with both present signs in by itself. The
        /// history is unwound here because it survives Restart.
        /// </summary>
        public ScreenTests()
        {
            ApiFixture.Use();
            phone = _Phone.Value;
            Wrapper.Instance.Card = null;
            Wrapper.Instance.Movements = new System.Collections.Generic.List<Core.Model.MovementsModel>();
            foreach (string key in new[] { "code", "pin", "token", "idNotification" }) phone.App.Properties.Remove(key);
            if (Navigator.Instance.CanGoBack()) Navigator.Instance.GoToHome();
            phone.Restart();
        }

        /// <summary>
        /// Sends one command to the phone and returns the screen it renders afterwards.
        /// </summary>
        string Step(string line) => phone.Step(line);

        /// <summary>
        /// Regex.Escape makes the text match literally, so the count can show that an item was
        /// drawn exactly once.
        /// </summary>
        static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        /// <summary>
        /// Opens the login, fills number and PIN, ticks the privacy check and submits. The default
        /// number and PIN belong to a card the fixture accepts.
        /// </summary>
        void SignIn(string code = "1001", string pin = "1234")
        {
            Step("tap vwLogin");
            Step("type txtUsername " + code);
            Step("type txtPassword " + pin);
            Step("tap cmdPrivacyLogin");
            Step("tap ACCEDI");
        }

        [Fact]
        public void Start_shows_home_with_the_app_settings_gallery_and_tiles()
        {
            string screen = Step("show");
            Assert.Contains("image imgBackground: home_background", screen);
            Assert.Contains("label: Bottega Verdi", screen);
            Assert.Contains("label: Entra con la tua card", screen);
            Assert.Contains("row 2: image: gallery_promo", screen);
            Assert.Contains("row 5: image: tile_shop", screen);
            // Start also fills the shared Wrapper with the five menu items that back the tiles.
            Assert.Equal(5, Wrapper.Instance.MenuItems.Count);
        }

        [Fact]
        public void Without_start_data_the_retry_panel_runs_the_start_again()
        {
            // Points the client at an address where nothing answers, so the start data fails and
            // the retry panel is shown instead of the tiles.
            Handler.BaseEndpoint = "http://127.0.0.1:9/";
            phone.Restart();
            string screen = Step("show");
            Assert.Contains("label: Sembra che tu non sia connesso a Internet!", screen);
            Assert.DoesNotContain("tile_news", screen);

            // Restoring the fixture before RIPROVA lets the start run again. The count of one
            // checks that the retry draws a single set of tiles rather than adding a second.
            ApiFixture.Use();
            screen = Step("tap RIPROVA");
            Assert.DoesNotContain("Sembra che tu", screen);
            Assert.Equal(1, Count(screen, "image: tile_news"));
        }

        [Fact]
        public void A_remembered_sign_in_loads_the_card_at_start()
        {
            // A saved code and PIN make the start sign in by itself, which loads the card and its
            // credit.
            phone.App.Properties["code"] = "1001";
            phone.App.Properties["pin"] = "1234";
            phone.Restart();
            string screen = Step("show");
            Assert.Contains("label: Ciao Mario", screen);
            Assert.Contains("label: 85 punti", screen);
            Assert.Contains("button cmdMovements: Movimenti", screen);
        }

        [Fact]
        public void Side_menu_toggles_and_its_rows_navigate()
        {
            // cmdMenu toggles the menu, a left swipe on the background closes it, and a right
            // swipe on the home view opens it.
            Assert.DoesNotContain("label: Novità", Step("show"));
            string screen = Step("tap cmdMenu");
            Assert.Contains("image imgLogo: logo_verdi", screen);
            Assert.Contains("row 5: image: menu_phone | label: Chiamaci", screen);
            Assert.DoesNotContain("Chiamaci", Step("swipe vwBackground left"));
            Assert.Contains("row 5: image: menu_phone", Step("swipe vwHome right"));
            // Closes the menu that the swipe opened, so the next tap opens it again.
            Step("tap cmdMenu");

            Step("tap cmdMenu");
            Assert.Contains("row 2: image: news_sales | label: Saldi estivi", Step("tap Novità"));
            Step("tap cmdHomePage");
            Step("tap cmdMenu");
            // With no card signed in, the card row leads to the login form.
            Assert.Contains("entry txtUsername [Numero]", Step("tap La mia card"));
        }

        [Fact]
        public void Tiles_and_gallery_open_their_destinations()
        {
            // Each tile or gallery image opens its own destination. The movements tile asks for
            // sign-in first when no card is signed in.
            Assert.Contains("label: Saldi estivi", Step("tap tile_news"));
            Step("tap cmdHomePage");
            Assert.Contains("entry txtUsername", Step("tap tile_movements"));
            Step("tap cmdClose");
            string screen = Step("tap gallery_photos");
            Assert.Contains("[vwDetail]", screen);
            Assert.Contains("image: shop_photos", screen);
        }

        [Fact]
        public void Sign_in_checks_fields_and_data_then_stores_the_card()
        {
            // A push token saved beforehand is sent with a successful sign-in. The end of the test
            // finds it as a device tied to card 1.
            phone.App.Properties["token"] = "push-token-1";
            Step("tap vwLogin");
            Step("tap cmdPrivacyLogin");
            // Empty fields give the wrong-data alert and a red border on the number. A wrong PIN
            // gives the same alert and leaves no card.
            string screen = Step("tap ACCEDI");
            Assert.Contains("ALERT Alert: I dati di accesso non sono corretti [Chiudi]", screen);
            Assert.Contains("entry txtUsername [Numero]:  (red border)", screen);

            Step("type txtUsername 1001");
            Step("type txtPassword 0000");
            screen = Step("tap ACCEDI");
            Assert.Contains("ALERT Alert: I dati di accesso non sono corretti", screen);
            Assert.Null(Wrapper.Instance.Card);

            Step("type txtPassword 1234");
            screen = Step("tap ACCEDI");
            Assert.Contains("label: Ciao Mario", screen);
            Assert.Contains("label: 85 punti", screen);
            // The PIN must reach the properties file, not only memory.
            Assert.Contains("\"pin\":\"1234\"", File.ReadAllText(PropertiesFile));
            Assert.Contains(ApiFixture.Store.Devices, d => d.Token == "push-token-1" && d.IdCard == 1);
        }

        [Fact]
        public void The_qr_icon_fills_number_and_pin()
        {
            Step("tap vwLogin");
            // The QR reader takes its scan from the console, so the input is set before the tap.
            // The query value 1002-5678 ends up as number 1002 and PIN 5678.
            Console.SetIn(new StringReader("https://www.example.com/card?c=1002-5678\n"));
            string screen = Step("tap cmdQRReader");
            Assert.Contains("entry txtUsername [Numero]: 1002", screen);
            Assert.Contains("entry txtPassword [PIN]: 5678", screen);
        }

        [Fact]
        public void Card_data_is_shown_and_saved()
        {
            SignIn("1002", "5678");
            string screen = Step("tap user");
            Assert.Contains("entry txtName [Nome]: Giulia", screen);
            Assert.Contains("check cmdFemale: on", screen);
            Step("type txtPin 4321");
            // After the PIN is changed, SALVA stays disabled until the privacy check is ticked.
            Assert.Contains("SALVA (disabled)", Step("show"));
            Step("tap cmdPrivacy");
            Step("tap SALVA");
            // The new PIN is stored by the server and also saved on the phone.
            Assert.Equal("4321", ApiFixture.Store.Cards.Single(c => c.Id == 2).Pin);
            Assert.Equal("4321", phone.App.Properties["pin"]);
            // A card that the server no longer holds is not updated, and the saved PIN stays.
            var card = ApiFixture.Store.Cards.Single(c => c.Id == 2);
            ApiFixture.Store.Cards.Remove(card);
            Step("tap user");
            Step("type txtPin 9999");
            Assert.Contains("ALERT Alert: I dati non sono stati aggiornati", Step("tap SALVA"));
            Assert.Equal("4321", phone.App.Properties["pin"]);
            // The card goes back with its earlier PIN because the store is shared with later tests
            // that sign in as 1002 with 5678.
            ApiFixture.Store.Cards.Add(card);
            card.Pin = "5678";
        }

        [Fact]
        public void Sign_out_drops_the_card_and_the_saved_code()
        {
            SignIn();
            Step("tap user");
            string screen = Step("tap cmdLogout");
            Assert.Null(Wrapper.Instance.Card);
            Assert.False(phone.App.Properties.ContainsKey("code"));
            Assert.Contains("label: Entra con la tua card", screen);
        }

        [Fact]
        public void Logon_opens_the_request_page_and_the_info_list()
        {
            Step("tap vwLogin");
            // The request link opens inside the app's web view.
            Assert.Contains("web vwWebView: https://www.example.com/richiedi-card", Step("tap Richiedi le credenziali"));
            Step("tap cmdHomePage");
            Step("tap vwLogin");
            string screen = Step("tap INFO E PRIVACY");
            Assert.Contains("label: Privacy", screen);
            Assert.Contains("label: Condizioni", screen);
        }

        [Fact]
        public void Contents_open_by_layout_and_their_buttons_by_destination()
        {
            Step("tap tile_news");
            // Contents open by their layout: one shows the gallery, the other shows the detail
            // page with its buttons.
            Assert.Contains("image: shop_photos", Step("tap Galleria"));
            Step("back");
            string screen = Step("tap Saldi estivi");
            Assert.Contains("label: Sconti su tutto il negozio.", screen);
            // The expected text puts the image on the line right after the button's name, so each
            // button must carry its own icon: 2 globe, 3 phone, 4 envelope.
            foreach (var (button, image) in new[] { ("2", "globe"), ("3", "phone"), ("4", "envelope") })
                Assert.Contains("[cmdButton" + button + "]" + System.Environment.NewLine + "  image: " + image, screen);
            // Each button follows its destination: a page in the web view, a dial, and then the
            // companies list.
            Assert.Contains("web vwWebView: https://www.example.com/saldi", Step("tap Sito"));
            Step("back");
            Assert.Contains("DIAL: 0212345678", Step("tap Chiama"));
            Assert.Contains("label: Bottega Verdi Centro", Step("tap Negozi"));

            Step("tap cmdHomePage");
            Step("tap vwLogin");
            Step("tap INFO E PRIVACY");
            // Within the info list, Privacy opens in the web view while Condizioni goes to the
            // external browser.
            Assert.Contains("web vwWebView: https://www.example.com/privacy", Step("tap Privacy"));
            Step("back");
            Assert.Contains("BROWSER: https://www.example.com/condizioni", Step("tap Condizioni"));
        }

        [Fact]
        public void Reserved_contents_are_blocked_until_sign_in()
        {
            Step("tap tile_news");
            // Before sign-in, one reserved item shows a notice with a way to log in, and the other
            // goes straight to the login. After sign-in both open, the second in the browser.
            string screen = Step("tap Offerte soci");
            Assert.Contains("label: Il contenuto è accessibile solo agli utenti che dispongono delle credenziali!", screen);
            Assert.Contains("entry txtUsername", Step("tap ACCEDI"));
            Step("tap cmdClose");
            Step("tap cmdHomePage");
            Step("tap tile_news");
            Assert.Contains("entry txtUsername", Step("tap Catalogo soci"));

            Step("tap cmdClose");
            Step("tap cmdHomePage");
            SignIn();
            Step("tap tile_news");
            Assert.Contains("label: Il 20% in più di punti.", Step("tap Offerte soci"));
            Step("back");
            Assert.Contains("BROWSER: https://www.example.com/catalogo", Step("tap Catalogo soci"));
        }

        [Fact]
        public void Attachments_open_by_their_layout()
        {
            Step("tap tile_news");
            string screen = Step("tap Allegati");
            // Each attachment opens by its layout: gallery, detail, web view or browser. Listino
            // asks for sign-in until a card is in.
            Assert.Contains("label: Volantino", screen);
            Assert.Contains("image: shop_photos", Step("tap Foto del negozio"));
            Step("back");
            Assert.Contains("label: Tutti i dettagli.", Step("tap Scheda"));
            Step("back");
            Assert.Contains("web vwWebView: https://www.example.com/a3", Step("tap Pagina"));
            Step("back");
            Assert.Contains("entry txtUsername", Step("tap Listino"));
            Step("tap cmdClose");
            Assert.Contains("web vwWebView: https://www.example.com/video", Step("tap Video"));
            Step("back");
            Assert.Contains("BROWSER: https://www.example.com/volantino.pdf", Step("tap Volantino"));

            SignIn();
            Step("tap tile_news");
            Step("tap Allegati");
            Assert.Contains("BROWSER: https://www.example.com/listino", Step("tap Listino"));
        }

        [Fact]
        public void Notifications_and_messages_with_their_details()
        {
            // Public notifications are listed without a card, and their detail offers a link to
            // the content it points at.
            string screen = Step("tap cmdNotify");
            Assert.Contains("label: Benvenuto", screen);
            Assert.Contains("label: Nuovi orari", screen);
            screen = Step("tap Benvenuto");
            Assert.Contains("label: Scopri le novità del negozio.", screen);
            Assert.Contains("label: Saldi estivi", Step("tap CLICCA QUI PER I DETTAGLI..."));

            Step("tap cmdHomePage");
            SignIn();
            // After sign-in, the card's message list holds only its own messages, and their detail
            // has no link button.
            screen = Step("tap Messaggi x te");
            Assert.Contains("label: Auguri Mario", screen);
            Assert.DoesNotContain("Benvenuto", screen);
            screen = Step("tap Auguri Mario");
            Assert.Contains("label: Per te 50 punti in regalo.", screen);
            Assert.DoesNotContain("CLICCA QUI", screen);
        }

        [Fact]
        public void The_reserved_area_lists_the_card_area_contents()
        {
            SignIn();
            string screen = Step("tap Area riservata");
            Assert.Contains("label: Regolamento", screen);
            Assert.Contains("label: Documenti", screen);
        }

        [Fact]
        public void Movements_show_arrows_dates_values_and_the_credit()
        {
            SignIn();
            string screen = Step("tap Movimenti");
            // Each row shows the direction arrow, date, text and value, and the credit label shows
            // the card's total.
            Assert.Contains("row 1: image: arrow_green | label: 01/03/2026 | label: Acquisto | label: 100", screen);
            Assert.Contains("row 2: image: arrow_red | label: 15/03/2026 | label: Premio | label: 30", screen);
            Assert.Contains("label lblCredit: 85 punti", screen);
        }

        [Fact]
        public void Companies_with_links_dial_mail_and_disabled_empty_links()
        {
            Step("tap cmdMenu");
            Step("tap Negozi");
            string screen = Step("tap Bottega Verdi Stazione");
            // A company with an empty website shows that button disabled at 0.4 opacity, and
            // tapping it is refused.
            Assert.Contains("image cmdWebsite: globe (disabled) (opacity 0.4)", screen);
            Assert.Contains("TAP: cmdWebsite is disabled", Step("tap cmdWebsite"));
            Step("back");
            screen = Step("tap Bottega Verdi Centro");
            Assert.Contains("label: Via Dante 10 - 20121 - Milano", screen);
            Assert.Contains("label: Lun-Sab 9-19", screen);
            Assert.Contains("label: Parcheggio gratuito", screen);
            Assert.Contains("BROWSER: https://www.example.com", Step("tap cmdWebsite"));
            Assert.Contains("BROWSER: https://youtube.example.com/bottegaverdi", Step("tap cmdYoutube"));
            Assert.Contains("web vwWebView: https://facebook.example.com/bottegaverdi", Step("tap cmdFacebook"));
            Step("back");
            Assert.Contains("web vwWebView: https://maps.example.com/?q=via+dante+10", Step("tap cmdMaps"));
            Step("back");
            Assert.Contains("DIAL: 0212345678", Step("tap cmdPhone"));
            Assert.Contains("MAIL: centro@example.com", Step("tap cmdEmail"));
            // With sending turned off, the mail tap shows an alert. The flag is turned back on
            // because CrossMessaging.Current is shared by the process.
            CrossMessaging.Current.EmailMessenger.CanSendEmail = false;
            Assert.Contains("ALERT Alert: Non riesco a inviare email da questo dispositivo", Step("tap cmdEmail"));
            CrossMessaging.Current.EmailMessenger.CanSendEmail = true;
        }

        [Fact]
        public void Web_browser_dial_mail_and_qr_destinations()
        {
            Step("tap cmdMenu");
            Assert.Contains("web vwWebView: https://www.example.com", Step("tap Sito web"));
            Step("tap cmdHomePage");
            Step("tap cmdMenu");
            string screen = Step("tap Chiamaci");
            Assert.Contains("DIAL: 0212345678", screen);
            Assert.Contains("BROWSER: https://shop.example.com", Step("tap tile_shop"));
            Assert.Contains("MAIL: info@example.com", Step("tap tile_mail"));
            // A scanned address opens in the browser while the phone stays on Home. Scanned text
            // that is not an address opens nothing and raises no app error.
            Console.SetIn(new StringReader("https://www.example.com/qr\n"));
            screen = Step("tap tile_scan");
            Assert.Contains("BROWSER: https://www.example.com/qr", screen);
            Assert.Contains("label: Entra con la tua card", screen);
            Console.SetIn(new StringReader("ciao\n"));
            screen = Step("tap tile_scan");
            Assert.DoesNotContain("APP ERROR", screen);
            Assert.DoesNotContain("BROWSER", screen);
        }

        [Fact]
        public void Back_arrow_close_and_back_button_go_through_the_history()
        {
            Step("tap tile_news");
            Step("tap Saldi estivi");
            Step("tap Negozi");
            // The back arrow and the back button each pop one entry, and back on Home closes the
            // app. cmdHomePage drops the whole history at once.
            Assert.Contains("label: Dal 1 luglio", Step("tap cmdComeBack"));
            Assert.Contains("label: Galleria", Step("back"));
            Assert.Contains("label: Entra con la tua card", Step("back"));
            Assert.Contains("BACK: the app closes", Step("back"));

            Step("tap tile_news");
            Step("tap Saldi estivi");
            string screen = Step("tap cmdHomePage");
            Assert.Contains("label: Entra con la tua card", screen);
            Assert.DoesNotContain("Saldi estivi", screen);
        }

        [Fact]
        public void A_notification_handed_in_at_launch_opens_once()
        {
            // Restart with an id opens that notification, and the saved idNotification is gone
            // afterwards, so a later plain restart does not open it again. The history is unwound
            // first because Restart keeps it.
            phone.Restart("202");
            Assert.Contains("label: Da lunedì apriamo alle 8.", Step("show"));
            Assert.False(phone.App.Properties.ContainsKey("idNotification"));
            if (Navigator.Instance.CanGoBack()) Navigator.Instance.GoToHome();
            phone.Restart();
            Assert.DoesNotContain("Da lunedì", Step("show"));
        }
    }
}
