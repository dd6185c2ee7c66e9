/*
 * Fetches one app's data by sending a GET for its id through Handler.SendRequest and turning the
 * returned JSON text into a ResponseModel that wraps an AppModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate delle WebApi del Framework
    /// </summary>
    public static class AppWrapper
    {
        /// <summary>
        /// Chiamata per ritornare i dati di un'App
        /// </summary>
        /// <param name="idApp">Id dell'app</param>
        /// <returns>App</returns>
        public async static Task<ResponseModel<AppModel>> Get(string idApp)
        {
            // The id becomes the last path segment, giving BaseEndpoint + "App/Get/" + idApp.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.App, EndpointMethodType.Get, idApp);
            return JsonConvert.DeserializeObject<ResponseModel<AppModel>>(reqResp);
        }
    }
}
