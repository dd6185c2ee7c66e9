// Backend API stand-in for this machine: a small ASP.NET Core server on 127.0.0.1 that answers
// every path that Core.SDK's wrappers call with Core.Model's ResponseModel<T>, from the records
// of data.json (read at start). Each record carries the keys that its paths name.
using System.Text.Json;
using Core.Model;

namespace Api
{
    public class MenuRecord : MenuModel { public int IdApp { get; set; } }
    public class ConsoleRecord : ConsoleModel { public int IdApp { get; set; } }
    public class GalleryRecord : GalleryModel { public int IdApp { get; set; } }
    public class ContentRecord : ContentsModel { public int IdProject { get; set; } public int IdCategory { get; set; } }
    public class AttachmentRecord : ContentAttachmentModel { public int IdContent { get; set; } }
    public class NotifyRecord : NotifyModel { public int IdApp { get; set; } public int IdAccount { get; set; } public int IdCard { get; set; } }
    public class CompanyRecord : CompanyModel { public int IdCompany { get; set; } public int IdAccount { get; set; } }

    /// <summary>
    /// The records the stand-in holds; Card/Update and Device/Insert|Update change them.
    /// </summary>
    public class Store
    {
        public List<AppModel> Apps { get; set; } = new();
        public List<MenuRecord> Menus { get; set; } = new();
        public List<ConsoleRecord> Consoles { get; set; } = new();
        public List<GalleryRecord> Galleries { get; set; } = new();
        public List<ContentRecord> Contents { get; set; } = new();
        public List<AttachmentRecord> Attachments { get; set; } = new();
        public List<CardModel> Cards { get; set; } = new();
        public List<MovementsModel> Movements { get; set; } = new();
        public List<NotifyRecord> Notifies { get; set; } = new();
        public List<CompanyRecord> Companies { get; set; } = new();
        public List<DeviceModel> Devices { get; set; } = new();

        public static Store Load(string path)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options);
        }
    }

    public static class ApiServer
    {
        public const int DefaultPort = 5080;

        /// <summary>
        /// Starts the stand-in on 127.0.0.1 at the port (0: a free one); its address is in Urls.
        /// </summary>
        public static async Task<WebApplication> StartAsync(int port, Store store = null)
        {
            store ??= Store.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            Map(app, store);
            await app.StartAsync();
            return app;
        }

        static ResponseModel<T> Answer<T>(IEnumerable<T> results)
        {
            var response = new ResponseModel<T>();
            response.Results.AddRange(results);
            return response;
        }

        static void Map(WebApplication app, Store s)
        {
            app.MapGet("/App/Get/{idApp:int}", (int idApp) => Answer(s.Apps.Where(r => r.Id == idApp)));
            app.MapGet("/Menu/List/{idApp:int}", (int idApp) => Answer<MenuModel>(s.Menus.Where(r => r.IdApp == idApp).OrderBy(r => r.OrderKey)));
            app.MapGet("/Console/List/{idApp:int}", (int idApp) => Answer<ConsoleModel>(s.Consoles.Where(r => r.IdApp == idApp).OrderBy(r => r.OrderKey)));
            app.MapGet("/Gallery/List/{idApp:int}", (int idApp) => Answer<GalleryModel>(s.Galleries.Where(r => r.IdApp == idApp).OrderBy(r => r.OrderKey)));
            app.MapGet("/Contents/List/{idProject:int}/{idCategory:int}/{idCard:int}/{idAccount:int}",
                (int idProject, int idCategory, int idCard, int idAccount) =>
                    Answer<ContentsModel>(s.Contents.Where(r => r.IdProject == idProject && r.IdCategory == idCategory).OrderBy(r => r.OrderKey)));
            app.MapGet("/Contents/Get/{idProject:int}/{idContent:int}",
                (int idProject, int idContent) => Answer<ContentsModel>(s.Contents.Where(r => r.IdProject == idProject && r.Id == idContent)));
            app.MapGet("/ContentAttachment/List/{idContent:int}",
                (int idContent) => Answer<ContentAttachmentModel>(s.Attachments.Where(r => r.IdContent == idContent).OrderBy(r => r.OrderKey)));
            app.MapGet("/ContentAttachment/Get/{id:int}", (int id) => Answer<ContentAttachmentModel>(s.Attachments.Where(r => r.Id == id)));
            app.MapGet("/Card/Get/{idProject:int}/{code}/{pin}",
                (int idProject, string code, string pin) => Answer(s.Cards.Where(r => r.IdProject == idProject && r.Code == code && r.Pin == pin)));
            app.MapGet("/Card/Movements/{idCard:int}", (int idCard) => Answer(s.Movements.Where(r => r.IdCard == idCard)));
            // By app: the notifications for everyone; by account: also the account's own; by card:
            // the card's own.
            app.MapGet("/Notify/List/{idApp:int}",
                (int idApp) => Answer<NotifyModel>(s.Notifies.Where(r => r.IdApp == idApp && r.IdAccount == 0 && r.IdCard == 0).OrderBy(r => r.OrderKey)));
            app.MapGet("/Notify/List/{idApp:int}/{idAccount:int}",
                (int idApp, int idAccount) => Answer<NotifyModel>(s.Notifies.Where(r => r.IdApp == idApp && r.IdCard == 0 && (r.IdAccount == 0 || r.IdAccount == idAccount)).OrderBy(r => r.OrderKey)));
            app.MapGet("/Notify/List/{idApp:int}/{idCard:int}/{idAccount:int}",
                (int idApp, int idCard, int idAccount) => Answer<NotifyModel>(s.Notifies.Where(r => r.IdApp == idApp && r.IdCard == idCard && r.IdCard != 0 && (r.IdAccount == 0 || r.IdAccount == idAccount)).OrderBy(r => r.OrderKey)));
            app.MapGet("/Notify/Get/{id:int}", (int id) => Answer<NotifyModel>(s.Notifies.Where(r => r.Id == id)));
            app.MapGet("/Company/List/{idCompany:int}/{idAccount:int}",
                (int idCompany, int idAccount) => Answer<CompanyModel>(s.Companies.Where(r => r.IdCompany == idCompany && r.IdAccount == idAccount).OrderBy(r => r.orderKey)));
            app.MapGet("/Company/Get/{id:int}", (int id) => Answer<CompanyModel>(s.Companies.Where(r => r.Id == id)));
            app.MapPost("/Card/Update/", (CardModel card) =>
            {
                lock (s)
                {
                    int index = s.Cards.FindIndex(r => r.Id == card.Id);
                    if (index < 0) return Answer(Array.Empty<CardModel>());
                    s.Cards[index] = card;
                    return Answer(new[] { card });
                }
            });
            app.MapPost("/Device/Insert/", (DeviceModel device) =>
            {
                lock (s)
                {
                    device.Id = s.Devices.Count + 1;
                    s.Devices.Add(device);
                    return Answer(new[] { device });
                }
            });
            // A device is known by its push token: an update replaces the stored one, or stores it.
            app.MapPost("/Device/Update/", (DeviceModel device) =>
            {
                lock (s)
                {
                    int index = s.Devices.FindIndex(r => r.Token == device.Token);
                    if (index < 0)
                    {
                        device.Id = s.Devices.Count + 1;
                        s.Devices.Add(device);
                    }
                    else
                    {
                        device.Id = s.Devices[index].Id;
                        s.Devices[index] = device;
                    }
                    return Answer(new[] { device });
                }
            });
        }
    }
}
