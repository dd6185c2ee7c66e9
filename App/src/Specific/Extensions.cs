/*
 * Adds a page extension that turns on the iOS safe-area layout only for device models that match a
 * short fixed list.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace App.Specific
{
    public static class Extensions
    {
        public static void SetIPhoneSafeArea(this ContentPage page)
        {
            string model = DeviceInfo.Model;
            // The model string is lowered before every check. Two checks match a substring and the
            // third needs an exact match, so "iPhone12,1" qualifies through "iphone12".
            var useSafeArea = model.ToLower().Contains("iphone11") ||
                model.ToLower().Contains("iphone12") ||
                model.ToLower() == "iphone10,3";

            if (useSafeArea)

            {
                page.On<iOS>().SetUseSafeArea(true);
            }
        }
    }
}
