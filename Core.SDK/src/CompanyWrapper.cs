/*
 * Looks up companies over the Company endpoint. List asks for the companies tied to an account and
 * Get asks for a single local company. Both send a GET with the ids as path segments and parse the
 * reply into a ResponseModel of CompanyModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate delle WebApi del Framework
    /// </summary>
    public static class CompanyWrapper
    {
        /// <summary>
        /// Chiamata per ritornare la lista delle company di un account
        /// </summary>
        /// <param name="idCompany">Id della company corrente</param>
        /// <param name="idAccount">Id dell'utente (URI)</param>
        /// <returns>Lista delle company</returns>
        public async static Task<ResponseModel<CompanyModel>> List(string idCompany, string idAccount)
        {
            // Order matters here: the current company id comes before the account id, so "c1" and
            // "a9" give Company/List/c1/a9.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Company, EndpointMethodType.List, idCompany + "/" + idAccount);
            return JsonConvert.DeserializeObject<ResponseModel<CompanyModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per ritornare i dati dell'azienda locale
        /// </summary>
        /// <param name="idLocalCompany">Id dell'azienda locale</param>
        /// <returns>Azienda locale</returns>
        public async static Task<ResponseModel<CompanyModel>> Get(string idLocalCompany)
        {
            // A single id follows Get/, as in Company/Get/c1.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.Company, EndpointMethodType.Get, idLocalCompany);
            return JsonConvert.DeserializeObject<ResponseModel<CompanyModel>>(reqResp);
        }
    }
}
