/*
 * Reads notifications through three List overloads and one Get. The List overloads narrow the
 * filter step by step: first by app, then by app and account, then by app, card and account. Get
 * fetches a single notification. All of them send a GET to the Notify endpoint and parse the reply
 * into a ResponseModel of NotifyModel, and the overloads differ only in how many path segments
 * follow Notify/List/.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classi per le Notify di una App
    /// </summary>
    public static class NotifyWrapper
    {
        /// <summary>
        /// Chiamata per le notifiche di un'App
        /// </summary>
        /// <param name="idApp">Id dell'app</param>
        /// <returns>Lista delle notifiche</returns>
        public async static Task<ResponseModel<NotifyModel>> List(string idApp)
        {
            // Only the app id follows the action piece, as in Notify/List/app1.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Notify, EndpointMethodType.List, idApp);
            return JsonConvert.DeserializeObject<ResponseModel<NotifyModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per le notifiche di un account
        /// </summary>
        /// <param name="idApp">Id dell'app</param>
        /// <param name="idAccount">Id dell'account</param>
        /// <returns>Lista delle notifiche</returns>
        public async static Task<ResponseModel<NotifyModel>> List(string idApp, string idAccount)
        {
            // With "app1" and "a9", this requests Notify/List/app1/a9.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Notify, EndpointMethodType.List, idApp + "/" + idAccount);
            return JsonConvert.DeserializeObject<ResponseModel<NotifyModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per le notifiche di una card
        /// </summary>
        /// <param name="idApp">id dell'app</param>
        /// <param name="idCard">Id della Card</param>
        /// <param name="idAccount">Id dell'account</param>
        /// <returns>Lista delle Notifiche</returns>
        public async static Task<ResponseModel<NotifyModel>> List(string idApp, int idCard, string idAccount)
        {
            // The card id sits between the app and the account, so "app1", 3 and "a9" give
            // Notify/List/app1/3/a9.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Notify, EndpointMethodType.List, idApp + "/" + idCard.ToString() + "/" + idAccount);
            return JsonConvert.DeserializeObject<ResponseModel<NotifyModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per ritornare una notifica
        /// </summary>
        /// <param name="idNotify">Id della notifica</param>
        /// <returns>Notifica</returns>
        public async static Task<ResponseModel<NotifyModel>> Get(int idNotify)
        {
            // Unlike the lists, this takes only the notification's own integer id, as in
            // Notify/Get/12.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Notify, EndpointMethodType.Get, idNotify.ToString());
            return JsonConvert.DeserializeObject<ResponseModel<NotifyModel>>(reqResp);
        }
    }
}
