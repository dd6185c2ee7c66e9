/*
 * Fetches an app's menus with a GET on Menu/List/ followed by the app id, then parses the JSON
 * reply into a ResponseModel of MenuModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classi per le chiamate dei Menu
    /// </summary>
    public static class MenuWrapper
    {
        public async static Task<ResponseModel<MenuModel>> List(string idApp)
        {
            // With app id "app1", this requests Menu/List/app1.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Menu, EndpointMethodType.List, idApp);
            return JsonConvert.DeserializeObject<ResponseModel<MenuModel>>(reqResp);
        }
    }
}
