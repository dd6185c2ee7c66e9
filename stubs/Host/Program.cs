// Host stand-in: starts the shared app as the phone would and reads steps from standard input.
// dotnet run --project stubs/Host -- [--start-api] [--api URL] [--properties FILE] [--notification ID] [--token TOKEN]
string api = $"http://127.0.0.1:{Api.ApiServer.DefaultPort}/";
string properties = "app.properties.json";
string notification = null, token = null;
bool startApi = false;
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--start-api": startApi = true; break;
        case "--api": api = args[++i]; break;
        case "--properties": properties = args[++i]; break;
        case "--notification": notification = args[++i]; break;
        case "--token": token = args[++i]; break;
    }
}
if (startApi)
{
    Microsoft.AspNetCore.Builder.WebApplication server;
    try
    {
        server = await Api.ApiServer.StartAsync(new Uri(api).Port);
    }
    catch (IOException)
    {
        // Another host holds the port: this one starts its own stand-in on a free port.
        server = await Api.ApiServer.StartAsync(0);
        api = server.Urls.First() + "/";
    }
    Console.WriteLine("API stand-in listening on " + string.Join(", ", server.Urls));
}

var phone = new Host.Phone();
phone.Start(api, properties, notification, token);
phone.Step("show");
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine("> " + line);
    phone.Step(line);
}
