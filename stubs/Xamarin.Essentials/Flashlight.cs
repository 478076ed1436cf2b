// Stand-in for Xamarin.Essentials.Flashlight: the camera torch, reported on the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Flashlight
    {
        public static Task TurnOnAsync()
        {
            Console.WriteLine("[flashlight] on");
            return Task.CompletedTask;
        }

        public static Task TurnOffAsync()
        {
            Console.WriteLine("[flashlight] off");
            return Task.CompletedTask;
        }
    }
}
