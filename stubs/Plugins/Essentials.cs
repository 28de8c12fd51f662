// Stand-in for Xamarin.Essentials.Launcher: the netstandard build of the real package throws on every call.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri) => Task.CompletedTask;
    }
}
