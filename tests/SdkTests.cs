/*
 * Calls the SDK wrappers directly against the API fixture and checks the keys each one takes and
 * what it returns. It then runs ContentsViewModel through the shared Navigator. The constructor
 * points the SDK at the fixture before each test, and tests that change a card or the navigator
 * put them back.
 */
using System.Linq;
using System.Threading.Tasks;
using App.Control;
using App.Model.Type;
using App.ViewModel;
using Core.Model;
using Core.SDK;
using Xunit;

namespace Tests
{
    public class SdkTests
    {
        public SdkTests() => ApiFixture.Use();

        [Fact]
        public async Task App_menu_console_and_gallery_of_the_app_in_order()
        {
            Assert.Equal("#0098B0", (await AppWrapper.Get("23")).Result.AppVariant);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, (await MenuWrapper.List("23")).Results.Select(m => m.Id));
            Assert.Equal(5, (await ConsoleWrapper.List("23")).Results.Count);
            Assert.Equal("gallery_photos", (await GalleryWrapper.List("23")).Result.Image);
            // An unknown app id gives a response with no result.
            Assert.False((await AppWrapper.Get("99")).Response);

            // Requests share one client, so they leave no open connection each behind them.
            for (int i = 0; i < 5; i++) await AppWrapper.Get("23");
            // After the loop, fewer than five established connections to the fixture's port means
            // the five requests did not each leave one open.
            int port = new System.Uri(ApiFixture.Url).Port;
            Assert.True(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Count(c => c.RemoteEndPoint.Port == port && c.State == System.Net.NetworkInformation.TcpState.Established) < 5);
        }

        [Fact]
        public async Task Contents_and_attachments_by_their_keys()
        {
            Assert.Equal(new[] { 31, 32, 33, 34, 35 }, (await ContentsWrapper.List("23", "3", 0, "22")).Results.Select(c => c.Id));
            var content = (await ContentsWrapper.Get("23", 32)).Result;
            // Content 32's first button holds destination code 13, which the navigator maps to
            // Companies.
            Assert.Equal(13, content.Button1Destination);
            Assert.True(content.ShowCustomButton);
            Assert.Equal(6, (await ContentAttachmentWrapper.List(33)).Results.Count);
            Assert.Equal("https://www.example.com/volantino.pdf", (await ContentAttachmentWrapper.Get(106)).Result.Attachment);
        }

        [Fact]
        public async Task Card_by_code_and_pin_with_its_movements_and_update()
        {
            // A wrong PIN yields no card rather than an error.
            Assert.Null((await CardWrapper.Get("23", "1001", "0000")).Result);
            var card = (await CardWrapper.Get("23", "1002", "5678")).Result;
            Assert.Equal("Giulia", card.Name);
            Assert.Equal(40, (await CardWrapper.Movements(card.Id.ToString())).Result.Value);

            // The PIN is changed and checked by signing in with it, then restored because other
            // tests use the old one.
            card.Pin = "8765";
            Assert.Equal("8765", (await CardWrapper.Update(card)).Result.Pin);
            Assert.NotNull((await CardWrapper.Get("23", "1002", "8765")).Result);
            card.Pin = "5678";
            await CardWrapper.Update(card);
        }

        [Fact]
        public async Task Notifications_by_app_account_and_card()
        {
            // The app alone gives the public notification, and adding the account brings in 202.
            // The overload with card 1 returns only that card's 203.
            Assert.Equal(new[] { 201 }, (await NotifyWrapper.List("23")).Results.Select(n => n.Id));
            Assert.Equal(new[] { 201, 202 }, (await NotifyWrapper.List("23", "22")).Results.Select(n => n.Id));
            Assert.Equal(new[] { 203 }, (await NotifyWrapper.List("23", 1, "22")).Results.Select(n => n.Id));
            Assert.Equal("Nuovi orari", (await NotifyWrapper.Get(202)).Result.Label);
        }

        [Fact]
        public async Task Companies_and_devices()
        {
            var companies = (await CompanyWrapper.List("23", "22")).Results;
            Assert.Equal(new[] { 301, 302 }, companies.Select(c => c.Id));
            Assert.False(companies[1].IsEnabledMaps);
            Assert.Equal("Lun-Sab 9-19", (await CompanyWrapper.Get("301")).Result.WorkTime);

            // Insert stores a device, and Update with the same token moves it to card 1.
            var inserted = (await DeviceWrapper.Insert(new DeviceModel { Token = "t-insert", IdCard = 2 })).Result;
            Assert.Contains(ApiFixture.Store.Devices, d => d.Id == inserted.Id && d.Token == "t-insert");
            await DeviceWrapper.Update(new DeviceModel { Token = "t-insert", IdCard = 1 });
            Assert.Equal(1, ApiFixture.Store.Devices.Single(d => d.Token == "t-insert").IdCard);
        }

        /// <summary>
        /// The navigation happens before the view model is built, so Load sees this destination and
        /// action as current.
        /// </summary>
        static async Task<ContentsViewModel> Load(Destination destination, string action)
        {
            Navigator.Instance.NavigateTo(destination, action);
            var viewModel = new ContentsViewModel();
            await viewModel.Load();
            return viewModel;
        }

        [Fact]
        public async Task ContentsViewModel_shows_no_result_for_an_empty_list_and_messages_without_a_card()
        {
            // Start data is loaded and the card is dropped, so the message list is asked for with
            // no card. An empty contents list and a card-less message list both set HasNotResult,
            // and GoToHome leaves the shared navigator on Home.
            await Wrapper.Instance.LoadStartData();
            Wrapper.Instance.Card = null;

            Assert.True((await Load(Destination.ContentsList, "77")).HasNotResult);
            Assert.True((await Load(Destination.Message, "0")).HasNotResult);
            Navigator.Instance.GoToHome();
        }
    }
}
