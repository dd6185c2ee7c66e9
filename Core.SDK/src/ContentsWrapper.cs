/*
 * Reads content items. List filters them by project, category, card and account, while Get fetches
 * one item of a project. Both send a GET with the keys joined into the URL path and parse the JSON
 * reply into a ResponseModel of ContentsModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate dei Contents
    /// </summary>
    public static class ContentsWrapper
    {
        /// <summary>
        /// Chiamata per ritornare i contenuti partendo dalla Categoria
        /// </summary>
        /// <param name="idProject">Id del Progetto</param>
        /// <param name="idCategory">Id della Categoria selezionata</param>
        /// <param name="idCard">Id della Card</param>
        /// <param name="idAccount">Id dell'Account</param>
        /// <returns>Lista di ContentsModel</returns>
        public async static Task<ResponseModel<ContentsModel>> List(string idProject, string idCategory, int idCard, string idAccount)
        {
            // The segment order is project, category, card, account; for example "p1", "cat2", 5
            // and "a9" request Contents/List/p1/cat2/5/a9.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Contents, EndpointMethodType.List, idProject + "/" + idCategory + "/" + idCard.ToString() + "/" + idAccount);
            return JsonConvert.DeserializeObject<ResponseModel<ContentsModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per ritornare un contenuto
        /// </summary>
        /// <param name="idProject">Id del Progetto</param>
        /// <param name="idContent">Id del Contenuto</param>
        /// <returns>ContentsModel</returns>
        public async static Task<ResponseModel<ContentsModel>> Get(string idProject, int idContent)
        {
            // The project id comes before the content id, as in Contents/Get/p1/5.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Contents, EndpointMethodType.Get, idProject + "/" + idContent.ToString());
            return JsonConvert.DeserializeObject<ResponseModel<ContentsModel>>(reqResp);
        }
    }
}
