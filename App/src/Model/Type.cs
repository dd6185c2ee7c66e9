/*
 * Destination lists app screens numbered 0 to 16 by declaration order, plus explicitly numbered
 * button codes.
 */
using System;

namespace App.Model.Type
{
    public enum Destination {
        Home = 0,
        Logon,
        ContentsList,
        ContentDetail,
        ContentAttachment,
        Webview,
        ExternalWebview,
        Notify,
        NotifyDetail,
        Message,
        Card,
        Companies,
        CompanyDetail,
        DialComposer,
        MailComposer,
        Movements,
        QRReader,
        // Button icons: ContentsViewModel.GetButtonImage reads these as server destination codes.
        ExternalUrl = 25,
        /// <summary>
        /// Card is implicitly 10, so this member has Card's value and compares equal to it.
        /// </summary>
        CardDetailFromConfig = 10,
        Scan = 23,
        FacebookPage = 30,
        InstagramPage = 31,
        Phone = 27,
        Email = 28,
    }
}
