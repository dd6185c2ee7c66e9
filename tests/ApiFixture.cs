using System.Linq;
using Api;
using Core.SDK;

namespace Tests
{
    /// <summary>
    /// One API stand-in for the test process, on a free loopback port, with Core.SDK pointed at it.
    /// </summary>
    public static class ApiFixture
    {
        static readonly System.Lazy<(string Url, Store Store)> _Api = new System.Lazy<(string, Store)>(() =>
        {
            var store = Store.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data.json"));
            var app = ApiServer.StartAsync(0, store).GetAwaiter().GetResult();
            return (app.Urls.First() + "/", store);
        });

        public static string Url => _Api.Value.Url;
        public static Store Store => _Api.Value.Store;

        public static void Use() => Handler.BaseEndpoint = Url;
    }
}
