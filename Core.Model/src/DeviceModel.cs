/*
 * Records one device registration: the owning account, app, operating system and card ids, plus
 * the device identifier, token, name, model, system text and app version.
 */
namespace Core.Model
{
    public class DeviceModel : BaseModel
    {
        public int IdAccount { get; set; }

        public int IdApp { get; set; }
        public int IdOS { get; set; }
        public int IdCard { get; set; }

        public string Identifier { get; set; }
        public string Token { get; set; }
        public string DeviceName { get; set; }
        public string DeviceModelName { get; set; }
        public string DeviceSystem { get; set; }
        public string AppVersion { get; set; }
    }
}
