/*
 * Fetches the galleries of one app by sending a GET to the Gallery list endpoint with the app id
 * as the last path segment, then parses the JSON reply into a ResponseModel of GalleryModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classi per le chiamate delle Gallery
    /// </summary>
    public static class GalleryWrapper
    {
        /// <summary>
        /// Chiamata per ritornare le gallery di un'App
        /// </summary>
        /// <param name="idApp">Id dell'app</param>
        /// <returns>Lista delle gallery</returns>
        public async static Task<ResponseModel<GalleryModel>> List(string idApp)
        {
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Gallery, EndpointMethodType.List, idApp);
            return JsonConvert.DeserializeObject<ResponseModel<GalleryModel>>(reqResp);
        }
    }
}
