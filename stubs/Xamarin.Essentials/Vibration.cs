// Stand-in for Xamarin.Essentials.Vibration: the vibration motor, reported on the console.
using System;

namespace Xamarin.Essentials
{
    public static class Vibration
    {
        public static void Vibrate(TimeSpan duration) => Console.WriteLine($"[vibration] {duration.TotalMilliseconds:0} ms");

        public static void Cancel()
        {
        }
    }
}
