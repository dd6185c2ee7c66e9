// Starts the backend API stand-in: dotnet run --project stubs/Api -- [port] (default 5080).
int port = args.Length > 0 ? int.Parse(args[0]) : Api.ApiServer.DefaultPort;
var app = await Api.ApiServer.StartAsync(port);
Console.WriteLine("API stand-in listening on " + string.Join(", ", app.Urls));
await app.WaitForShutdownAsync();
