// Stand-in for Xamarin.Essentials' Browser: the phone's browser, which here writes the address it opens.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        /// <summary>
        /// Opens nothing; only writes uri.
        /// </summary>
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("browser: " + uri);
            return Task.CompletedTask;
        }
    }
}
