/*
 * Checks tracking permission through a Task, while a request reports its status through a
 * callback.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace XEssentialsTest.Extensions
{
    public interface IAppTrackingTransparencyPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        void RequestAsync(Action<PermissionStatus> completion);
    }
}
