/*
 * Registers and updates an app device. Both methods serialize the DeviceModel with Json.NET, POST
 * it to the Device endpoint and parse the reply into a ResponseModel of DeviceModel.
 */
using Core.Model;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Core.SDK
{
    /// <summary>
    /// Classe per le chiamate del Device
    /// </summary>
    public static class DeviceWrapper
    {
        /// <summary>
        /// Chiamata per inserire il device app
        /// </summary>
        /// <param name="device">Modello del device</param>
        /// <returns>Device inserito</returns>
        public async static Task<ResponseModel<DeviceModel>> Insert(DeviceModel device)
        {
            string jsonDevice = JsonConvert.SerializeObject(device);
            // Only the action segment differs from Update: this posts to Device/Insert/, with the
            // JSON carried in the request body and not in the URL.
            string reqResp = await Handler.SendRequest(RequestType.Post, EndpointClassType.Device, EndpointMethodType.Insert, jsonDevice);
            return JsonConvert.DeserializeObject<ResponseModel<DeviceModel>>(reqResp);            
        }

        /// <summary>
        /// Chiamata per aggiornare il device app
        /// </summary>
        /// <param name="device">Modello del device</param>
        /// <returns>Device aggiornato</returns>
        public async static Task<ResponseModel<DeviceModel>> Update(DeviceModel device)
        {
            string jsonDevice = JsonConvert.SerializeObject(device);
            // Follows the same flow as Insert but is sent to Device/Update/; the returned model is
            // a new object built from the reply, not the one passed in.
            string reqResp = await Handler.SendRequest(RequestType.Post, EndpointClassType.Device, EndpointMethodType.Update, jsonDevice);
            return JsonConvert.DeserializeObject<ResponseModel<DeviceModel>>(reqResp);
        }
    }
}
