/*
 * Lists the attachments of a content item or fetches a single attachment, both with a GET on the
 * ContentAttachment endpoint, and parses the reply into a ResponseModel of ContentAttachmentModel.
 * Both methods take integer ids, which are turned into text before being added to the URL.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate del ContentAttachment
    /// </summary>
    public static class ContentAttachmentWrapper
    {
        /// <summary>
        /// Chiamata per ritornare gli allegati di un contenuto
        /// </summary>
        /// <param name="idContent">Id del contenuto</param>
        /// <returns>Lista di Content Attachment</returns>
        public async static Task<ResponseModel<ContentAttachmentModel>> List(int idContent)
        {
            // Id 15 yields ContentAttachment/List/15; the list call and the single lookup differ
            // only in the List/ or Get/ segment.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.ContentAttachment, EndpointMethodType.List, idContent.ToString());
            return JsonConvert.DeserializeObject<ResponseModel<ContentAttachmentModel>>(reqResp);
        }

        /// <summary>
        /// Chiamata per ritornare un allegato
        /// </summary>
        /// <param name="idContentAttachment">Id dell'allegato</param>
        /// <returns>Content Attachment</returns>
        public async static Task<ResponseModel<ContentAttachmentModel>> Get(int idContentAttachment)
        {
            // Here the id names the attachment itself, not its content item, as in
            // ContentAttachment/Get/15.
            string reqResp = await Handler.SendRequest(RequestType.Get, EndpointClassType.ContentAttachment, EndpointMethodType.Get, idContentAttachment.ToString());
            return JsonConvert.DeserializeObject<ResponseModel<ContentAttachmentModel>>(reqResp);
        }
    }
}
