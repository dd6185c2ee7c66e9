/*
 * Reads a card, updates it and lists its movements through Handler.SendRequest, and each call
 * turns the server's JSON reply into a typed ResponseModel. The reads put their keys in the URL
 * path with GET. Update instead serializes the whole CardModel with Json.NET and POSTs it as the
 * request body.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate Card
    /// </summary>
    public static class CardWrapper
    {
        /// <summary>
        /// Chiamata per ritornare i dati di di una card
        /// </summary>
        /// <param name="idProject">Id del Progetto</param>
        /// <param name="code">Codice della Card</param>
        /// <param name="pin">Pin della Card</param>
        /// <returns>Card</returns>
        public async static Task<ResponseModel<CardModel>> Get(string idProject, string code, string pin)
        {
            // The three keys are joined with slashes, so project "p1", code "c7" and pin "42"
            // request BaseEndpoint + "Card/Get/p1/c7/42", and the pin travels in the URL as given.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Card, EndpointMethodType.Get, idProject + "/" + code + "/" + pin);
            return JsonConvert.DeserializeObject<ResponseModel<CardModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per modificare la Card
        /// </summary>
        /// <param name="card">Card</param>
        /// <returns>Card aggiornata</returns>
        public async static Task<ResponseModel<CardModel>> Update(CardModel card)
        {
            string jsonCard = JsonConvert.SerializeObject(card);
            // POST sends the JSON as the body, so the URL holds only the Card/Update/ path.
            string reqResp = await Handler.SendRequest(RequestType.Post, EndpointClassType.Card, EndpointMethodType.Update, jsonCard);
            return JsonConvert.DeserializeObject<ResponseModel<CardModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per caricare i movimenti di una card
        /// </summary>
        /// <param name="idCard">Id Card</param>
        /// <returns>Movimenti</returns>
        public async static Task<ResponseModel<MovementsModel>> Movements(string idCard)
        {
            // Only the card id follows the action piece, as in Card/Movements/7, and the reply is
            // parsed as movements rather than as a card.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Card, EndpointMethodType.Movements, idCard);
            return JsonConvert.DeserializeObject<ResponseModel<MovementsModel>>(reqResp);
        }
    }
}
