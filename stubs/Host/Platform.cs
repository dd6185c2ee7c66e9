// Platform stand-in for Xamarin.Forms on this machine: what a Forms platform hands to Forms
// (services, main thread, screen, system resources, saved properties, alerts and web view).
// It draws nothing: Phone prints what the screen shows.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Text.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The main thread: work posted to it runs in order while Pump runs, on the pumping thread.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _Queue = new();
        int _HttpInFlight;
        int _Operations;

        public Thread Thread { get; private set; }

        public MainLoop()
        {
            // Counts the HTTP calls under way, so the app's work is settled only when none is left.
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name != "HttpHandlerDiagnosticListener") return;
                listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _HttpInFlight);
                    if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref _HttpInFlight);
                }), (name, a, b) => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }));
        }

        public override void Post(SendOrPostCallback d, object state) => _Queue.Add((d, state));

        // Each async void method that runs here tells when it starts and when it ends.
        public override void OperationStarted() => Interlocked.Increment(ref _Operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref _Operations);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) d(state); else Post(d, state);
        }

        /// <summary>
        /// Runs posted work until none has come for a while and no async void method, HTTP call or
        /// pool item is under way.
        /// </summary>
        public void Pump(int quietMilliseconds = 120, int timeoutMilliseconds = 15000)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            Thread = Thread.CurrentThread;
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            try
            {
                while (total.ElapsedMilliseconds < timeoutMilliseconds)
                {
                    if (_Queue.TryTake(out var work, 10))
                    {
                        try { work.Callback(work.State); }
                        catch (Exception ex) { Console.WriteLine("APP ERROR: " + ex.GetBaseException().Message); }
                        quiet.Restart();
                    }
                    else if (Volatile.Read(ref _Operations) > 0 || Volatile.Read(ref _HttpInFlight) > 0 || ThreadPool.PendingWorkItemCount > 0)
                    {
                        quiet.Restart();
                    }
                    else if (quiet.ElapsedMilliseconds >= quietMilliseconds)
                    {
                        return;
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        class Observer<T> : IObserver<T>
        {
            readonly Action<T> _OnNext;
            public Observer(Action<T> onNext) => _OnNext = onNext;
            public void OnCompleted() { }
            public void OnError(Exception error) { }
            public void OnNext(T value) => _OnNext(value);
        }
    }

    /// <summary>
    /// Animations end at once: the ticker's system is off.
    /// </summary>
    class HostTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void DisableTimer() { }
        protected override void EnableTimer() { }
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainLoop _Loop;
        public PlatformServices(MainLoop loop) => _Loop = loop;

        public bool IsInvokeRequired => Thread.CurrentThread != _Loop.Thread;
        /// <summary>
        /// These are always Light and Android here, whatever the machine; a device reports its own
        /// theme and platform.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _Loop.Post(_ => action(), null);
        public Ticker CreateTicker() => new HostTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every URI gives an empty stream and nothing is downloaded, unlike the platform, which
        /// fetches the resource.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());
        /// <summary>
        /// This throws, where a device returns the app's isolated storage, so code that uses that
        /// storage fails here.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Console.WriteLine("BROWSER: " + uri);
        /// <summary>
        /// This does nothing here, where on Android it ends the app's activity.
        /// </summary>
        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() => { if (callback()) StartTimer(interval, callback); }));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: case NamedSize.Title: return 20;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Fixed sizes by kind of view: a text grows with its length.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            Size size = view switch
            {
                Label label => new Size(8 * (label.Text?.Length ?? 0), 20),
                Button button => new Size(12 + 8 * (button.Text?.Length ?? 0), 40),
                Entry => new Size(200, 40),
                Xamarin.Forms.Switch => new Size(50, 30),
                CheckBox => new Size(30, 30),
                Image => new Size(40, 40),
                ActivityIndicator => new Size(40, 40),
                _ => new Size(300, 300),
            };
            return new SizeRequest(new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint)));
        }
    }

    class Screen : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.Width * 2, Phone.Height * 2);
        public override Size ScaledScreenSize => new Size(Phone.Width, Phone.Height);
        public override double ScalingFactor => 2;
    }

    class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, so system styles such as Device.Styles.TitleStyle resolve to
        /// nothing, unlike a device, which supplies its platform styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Application.Properties kept as JSON in the file that Phone names.
    /// </summary>
    class PropertiesFile : IDeserializer
    {
        public static string Path { get; set; } = "app.properties.json";

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(Path))
            {
                foreach (var item in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path)))
                {
                    properties[item.Key] = item.Value;
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            // Values are saved through ToString and read back as strings, so an int or bool kept
            // in Properties comes back as text on the next load. The Forms platform keeps each
            // stored value's type.
            File.WriteAllText(Path, JsonSerializer.Serialize(properties.ToDictionary(p => p.Key, p => p.Value?.ToString())));
            return Task.CompletedTask;
        }
    }
}
