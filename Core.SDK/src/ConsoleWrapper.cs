/*
 * Fetches the consoles of one app by sending a GET to the Console list endpoint with the app id as
 * the last path segment, then parses the JSON reply into a ResponseModel of ConsoleModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate Console
    /// </summary>
    public static class ConsoleWrapper
    {
        /// <summary>
        /// Chiamata per ritornare le console di un'App
        /// </summary>
        /// <param name="idApp">Id dell'app</param>
        /// <returns>Lista delle console</returns>
        public async static Task<ResponseModel<ConsoleModel>> List(string idApp)
        {
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Console, EndpointMethodType.List, idApp);
            return JsonConvert.DeserializeObject<ResponseModel<ConsoleModel>>(reqResp);
        }

    }
}
