/*
 * Checks the app's rules without a screen: how the navigator turns server codes into destinations
 * and keeps its history, how the credit is summed from movements, how company links enable or dim,
 * and how response and message models report results and texts. The assembly attribute below runs
 * every test class one at a time, because these tests share the Wrapper and Navigator singletons
 * and the phone used by the screen tests. Tests that fill Wrapper.Instance put back an empty
 * movement list when they finish.
 */
using System.Collections.Generic;
using App.Control;
using App.Model.Type;
using App.ViewModel;
using Core.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Each case builds a fresh Navigator, so the mapping is checked with no history behind it.
        /// Code 7 is expected to land on Home, and the action string is carried through unchanged.
        /// </summary>
        [Theory]
        [InlineData(5, Destination.Webview)]
        [InlineData(8, Destination.ContentsList)]
        [InlineData(9, Destination.ContentDetail)]
        [InlineData(10, Destination.Card)]
        [InlineData(11, Destination.Movements)]
        [InlineData(13, Destination.Companies)]
        [InlineData(23, Destination.QRReader)]
        [InlineData(25, Destination.ExternalWebview)]
        [InlineData(27, Destination.DialComposer)]
        [InlineData(28, Destination.MailComposer)]
        [InlineData(7, Destination.Home)]
        public void Navigator_maps_server_codes_to_destinations(int code, Destination expected)
        {
            var navigator = new Navigator();
            navigator.NavigateTo(code, "x");
            Assert.Equal(expected, navigator.CurrentDestination.Destination);
            Assert.Equal("x", navigator.CurrentDestination.action);
        }

        [Fact]
        public void Navigator_history_goes_back_and_home_and_keeps_home_at_the_bottom()
        {
            // A new navigator has nothing to go back to. After three pushes, GetLastDestination
            // reports the entry below the top without moving, and ComeBack then pops to it.
            // GoToHome empties the history, so Home is the only entry left and further ComeBack
            // calls stay there.
            var navigator = new Navigator();
            Assert.False(navigator.CanGoBack());
            Assert.Equal(Destination.Home, navigator.GoToHome().Destination);
            navigator.NavigateTo(Destination.ContentsList, "1");
            navigator.NavigateTo(Destination.ContentDetail, "2");
            navigator.NavigateTo(Destination.ContentAttachment, "3");
            Assert.Equal(Destination.ContentDetail, navigator.GetLastDestination().Destination);
            Assert.Equal(Destination.ContentDetail, navigator.ComeBack().Destination);
            Assert.True(navigator.CanGoBack());
            Assert.Equal(Destination.Home, navigator.GoToHome().Destination);
            Assert.False(navigator.CanGoBack());
            // Back at the bottom stays on Home.
            Assert.Equal(Destination.Home, navigator.ComeBack().Destination);
            Assert.Equal(Destination.Home, navigator.ComeBack().Destination);
        }

        [Fact]
        public void Credit_sums_movements_in_minus_out_with_the_credit_label()
        {
            // Direction false counts in and true counts out, so 50 + 5 - 20 = 35, followed by the
            // app's credit label. Both view models must show the same sum, and the outgoing
            // movement gets the red arrow.
            Wrapper.Instance.App = new AppModel { CreditLabel = "punti" };
            Wrapper.Instance.Movements = new List<MovementsModel>
            {
                new MovementsModel { Value = 50, Direction = false },
                new MovementsModel { Value = 20, Direction = true },
                new MovementsModel { Value = 5, Direction = false },
            };
            Assert.Equal("35 punti", new ContentsViewModel().Credit);
            Assert.Equal("35 punti", new HomeViewModel().Credit);
            Assert.Equal("arrow_red", new MovementsViewModel { Movement = Wrapper.Instance.Movements[1] }.Image);
            Assert.Equal("arrow_green", new MovementsViewModel { Movement = Wrapper.Instance.Movements[0] }.Image);
            // Puts back an empty list because Wrapper.Instance outlives this test.
            Wrapper.Instance.Movements = new List<MovementsModel>();
        }

        [Fact]
        public void Company_links_enable_when_set_and_dim_when_empty()
        {
            // A non-empty link enables its button at full opacity, and an empty one disables it at
            // 0.4. The address joins its three parts with " - ".
            var company = new CompanyModel { MapsLink = "m", Website = "", Facebook = "f", Youtube = "", Phone = "1", Email = "" };
            Assert.True(company.IsEnabledMaps);
            Assert.Equal(1f, company.OpacityMaps);
            Assert.False(company.IsEnabledWebsite);
            Assert.Equal(0.4f, company.OpacityWebsite);
            Assert.True(company.IsEnabledFacebook);
            Assert.False(company.IsEnabledYoutube);
            Assert.True(company.IsEnabledPhone);
            Assert.False(company.IsEnabledEmail);
            Assert.Equal(0.4f, company.OpacityEmail);
            Assert.Equal("a - 1 - c", new CompanyModel { Address = "a", ZipCode = "1", City = "c" }.CompleteAddress);
        }

        [Fact]
        public void ResponseModel_response_result_and_messages()
        {
            // With no results, Response is false and Result and the first message are null. One
            // added result makes Response true and becomes Result.
            var response = new ResponseModel<CardModel>();
            Assert.False(response.Response);
            Assert.Null(response.Result);
            Assert.Null(response.GetFirstMessage());
            response.Results.Add(new CardModel { Id = 4 });
            Assert.True(response.Response);
            Assert.Equal(4, response.Result.Id);

            // AddMessage files its code as a Public message, so the two added codes count as
            // public and the private one is found only by its type. The first message is the text
            // of code 2, and the last is the empty text of code 7.
            response.AddMessage(2);
            response.Messages.Add(new MessageModel(MessageType.Private, 9, "privato"));
            response.AddMessage(7);
            Assert.Equal("Non c'è molto da vedere qui...", response.GetFirstMessage());
            Assert.Equal("", response.GetLastMessage());
            Assert.Equal("privato", response.GetFirstMessage(MessageType.Private));
            Assert.Equal(2, response.GetMessages(MessageType.Public).Count);
            Assert.Equal(MessageType.Public, response.Messages[0].MessageType);

            // A null Results list reads as no response instead of throwing.
            response.Results = null;
            Assert.False(response.Response);
        }

        /// <summary>
        /// A code without a known text, such as 3, leaves the message empty, and in every case the
        /// code is kept.
        /// </summary>
        [Theory]
        [InlineData(0, "Caro amico ti scrivo....")]
        [InlineData(2, "Non c'è molto da vedere qui...")]
        [InlineData(3, "")]
        public void MessageModel_fills_its_text_from_the_code(int code, string text)
        {
            var message = new MessageModel(MessageType.Public, code);
            Assert.Equal(text, message.Message);
            Assert.Equal(code, message.Code);
        }
    }
}
