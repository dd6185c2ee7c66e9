// Device stand-in for this machine: the members of Xamarin.Essentials, Plugin.Messaging and
// ZXing.Mobile that the app calls, answered by this machine. Browser, dialer and mail print what
// they would open; the scanner reads the code's text from the next line of standard input.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Denied }

    public enum BrowserLaunchMode { SystemPreferred }

    public static class DeviceInfo
    {
        public static string Model => Environment.OSVersion.Platform.ToString();
        public static string Manufacturer => "dotnet";
        public static string Name => Environment.MachineName;
        public static string Platform => Environment.OSVersion.Platform.ToString();
        public static Version Version => Environment.OSVersion.Version;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; private set; }

        public static void Track()
        {
            CurrentVersion = typeof(VersionTracking).Assembly.GetName().Version.ToString();
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            // The phone's browser takes only an absolute URI and throws on any other text.
            Console.WriteLine("BROWSER: " + new Uri(uri).OriginalString);
            return Task.CompletedTask;
        }
    }
}

namespace Plugin.Messaging
{
    public class PhoneDialer
    {
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number) => Console.WriteLine("DIAL: " + number);
    }

    public class EmailMessenger
    {
        public bool CanSendEmail { get; set; } = true;

        public void SendEmail(string to) => Console.WriteLine("MAIL: " + to);
    }

    public class CrossMessaging
    {
        public static CrossMessaging Current { get; } = new CrossMessaging();

        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>
        /// Hands the code back only after the caller has returned, as the phone's scanner does; an
        /// empty line is a cancelled scan.
        /// </summary>
        public async Task<ZXing.Result> Scan()
        {
            await Task.Yield();
            Console.WriteLine("SCANNER: waiting for a code");
            string text = Console.ReadLine();
            if (string.IsNullOrEmpty(text)) return null;
            return new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE);
        }
    }
}
