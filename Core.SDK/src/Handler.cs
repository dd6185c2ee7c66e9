/*
 * Builds and sends every SDK request. The enums choose an HTTP verb, a resource and an action;
 * GetEndpoint maps the resource and action to path pieces added to the base address; and
 * SendRequest sends the call and returns the raw response text. Every wrapper shares a single
 * static HttpClient, which CreateRequest creates on first use and then keeps. The base address is
 * read again on each call, so changing BaseEndpoint redirects later requests, while the headers
 * set when the client is created stay fixed.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// SendRequest sends only Get and Post; Put and Delete leave the response null and produce an
    /// empty string.
    /// </summary>
    public enum RequestType
    {
        Get,
        Post,
        Put,
        Delete,
    }

    /// <summary>
    /// Each value selects one resource path piece in GetEndpoint; a new value needs a matching case
    /// there, or no piece is added to the URL.
    /// </summary>
    public enum EndpointClassType
    {
        App,
        Menu,
        Console,
        Gallery,
        Contents,
        ContentAttachment,
        Card,
        Notify,
        Device,
        Company
    }

    /// <summary>
    /// Each value selects the action piece that follows the resource; as with resources, a value
    /// with no case in GetEndpoint adds nothing.
    /// </summary>
    public enum EndpointMethodType
    {
        List,
        Get,
        Create,
        Insert,
        Update,
        Movements
    }

    /// <summary>
    /// Classe di Handler per l'uso del framework
    /// Contiene gli endpoint e proprietà di Http Client
    /// </summary>
    public static class Handler
    {
        /// <summary>
        /// Backing store for BaseEndpoint; it must end with a slash because the resource pieces are
        /// appended to it directly.
        /// </summary>
        private static String _BaseEndpoint { get; set; } = "http://api.brarerex.it/";

        /// <summary>
        /// Indirizzo base delle WebApi: di default il server di produzione
        /// </summary>
        public static String BaseEndpoint
        {
            get { return _BaseEndpoint; }
            set { _BaseEndpoint = value; }
        }

        /// <summary>
        /// The resource and action pieces each end with a slash, so any pairing joins cleanly and
        /// the caller's content can follow with no separator.
        /// </summary>
        private static String _AppEndpoint { get; set; } = "App/";

        private static String _MenuEndpoint { get; set; } = "Menu/";

        private static String _ConsoleEndpoint { get; set; } = "Console/";

        private static String _GalleryEndpoint { get; set; } = "Gallery/";

        private static String _ContentsEndpoint { get; set; } = "Contents/";

        private static String _ContentAttachmentEndpoint { get; set; } = "ContentAttachment/";

        private static String _CardEndpoint { get; set; } = "Card/";

        private static String _NotifyEndpoint { get; set; } = "Notify/";

        private static String _DeviceEndpoint { get; set; } = "Device/";

        private static String _CompanyEndpoint { get; set; } = "Company/";

        private static String _ListMethod { get; set; } = "List/";

        private static String _GetMethod { get; set; } = "Get/";

        private static String _CreateMethod { get; set; } = "Create/";

        private static String _InsertMethod { get; set; } = "Insert/";

        private static String _UpdateMethod { get; set; } = "Update/";

        private static String _MovementsMethod { get; set; } = "Movements/";

        /// <summary>
        /// Stays null until the first CreateRequest; after that the same instance and its default
        /// headers serve every request.
        /// </summary>
        private static HttpClient _HttpClient { get; set; }

        /// <summary>
        /// Metodo per la creazione delle stringhe di endpoint
        /// </summary>
        /// <param name="endpointClass">EndpointClassType</param>
        /// <param name="endpointMethod">EndpointMethodType</param>
        /// <param name="authorization">Credenziali per l'autenticazione Basic</param>
        /// <returns>Stringa di endpoint</returns>
        private static String CreateRequest(EndpointClassType endpointClass, EndpointMethodType endpointMethod, String authorization)
        {
            //Creazione HttpClient, una sola volta: le richieste seguenti lo riusano
            if (_HttpClient == null)
            {
                _HttpClient = new HttpClient();
                _HttpClient.DefaultRequestHeaders.Accept.Clear();
                _HttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/vnd.github.v3+json"));
                // The authorization value is encoded into the Basic header only here, on first
                // creation, so values passed on later calls have no effect.
                var plainTextBytes = System.Text.Encoding.ASCII.GetBytes(authorization);
                _HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(plainTextBytes));
            }

            // The URL is rebuilt on every call, even though the client is built only once.
            return GetEndpoint(endpointClass, endpointMethod); //tutta la stringa di endpoint
        }

        private static String GetEndpoint(EndpointClassType endpointClass, EndpointMethodType endpointMethod)
        {
            // Starts from the base address and adds the resource, then the action; for example,
            // Card and Movements give BaseEndpoint + "Card/Movements/".
            String enpointReq = _BaseEndpoint;

            switch (endpointClass)
            {
                case EndpointClassType.App:
                    {
                        enpointReq += _AppEndpoint;
                        break;
                    }
                case EndpointClassType.Menu:
                    {
                        enpointReq += _MenuEndpoint;
                        break;
                    }
                case EndpointClassType.Console:
                    {
                        enpointReq += _ConsoleEndpoint;
                        break;
                    }
                case EndpointClassType.Gallery:
                    {
                        enpointReq += _GalleryEndpoint;
                        break;
                    }
                case EndpointClassType.Contents:
                    {
                        enpointReq += _ContentsEndpoint;
                        break;
                    }
                case EndpointClassType.ContentAttachment:
                    {
                        enpointReq += _ContentAttachmentEndpoint;
                        break;
                    }
                case EndpointClassType.Card:
                    {
                        enpointReq += _CardEndpoint;
                        break;
                    }
                case EndpointClassType.Notify:
                    {
                        enpointReq += _NotifyEndpoint;
                        break;
                    }
                case EndpointClassType.Device:
                    {
                        enpointReq += _DeviceEndpoint;
                        break;
                    }
                case EndpointClassType.Company:
                    {
                        enpointReq += _CompanyEndpoint;
                        break;
                    }
            }

            switch (endpointMethod)
            {
                case EndpointMethodType.List:
                    {
                        enpointReq += _ListMethod;
                        break;
                    }
                case EndpointMethodType.Get:
                    {
                        enpointReq += _GetMethod;
                        break;
                    }
                case EndpointMethodType.Create:
                    {
                        enpointReq += _CreateMethod;
                        break;
                    }
                case EndpointMethodType.Insert:
                    {
                        enpointReq += _InsertMethod;
                        break;
                    }
                case EndpointMethodType.Update:
                    {
                        enpointReq += _UpdateMethod;
                        break;
                    }
                case EndpointMethodType.Movements:
                    {
                        enpointReq += _MovementsMethod;
                        break;
                    }
            }

            return enpointReq;
        }

        /// <summary>
        /// Metodo per l'invio della richiesta
        /// </summary>
        /// <param name="requestType">Enum ti tipo di richiesta</param>
        /// <param name="endpointClass">EndpointClassType</param>
        /// <param name="endpointMethod">EndpointMethodType</param>
        /// <param name="content">Dati da aggiungere nell'endpoint</param>
        /// <returns>Risultato della chiamata</returns>
        public async static Task<String> SendRequest(RequestType requestType, EndpointClassType endpointClass, EndpointMethodType endpointMethod, String content)
        {
            // Besides building the URL, this call ensures _HttpClient exists before it is used
            // below.
            String enpointReq = CreateRequest(endpointClass, endpointMethod, "");
            HttpResponseMessage resp = null;

            switch (requestType)
            {
                case RequestType.Get:
                    {
                        // GET appends content directly to the path, so the ids, and any slashes
                        // inside them, are sent in the URL as given.
                        resp = await _HttpClient.GetAsync(enpointReq + content);
                        break;
                    }
                case RequestType.Post:
                    {
                        // POST keeps the URL as the bare endpoint and sends content as a JSON
                        // body.
                        resp = await _HttpClient.PostAsync(enpointReq, new StringContent(content, Encoding.Default, "application/json"));
                        break;
                    }
            }


            String respJson = "";

            if (resp != null)
            {
                // The body is read whatever the status code, so error replies reach the caller's
                // deserializer unchanged.
                respJson = await resp.Content.ReadAsStringAsync();
            }

            // Stays empty when no request was sent for the chosen verb.
            return respJson;
        }
    }
}
