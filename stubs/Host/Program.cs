// The Host is the phone's stand-in: a console program that runs the app's pages without a
// renderer and takes the user's taps and typing as text commands on standard input.
using System;
using Xamarin.Forms;

namespace ZendaDex.Host
{
    /// <summary>Starts the app on the phone and runs each line of standard input as a command.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The app's worker threads (the REST engine) would keep the process alive after quit.
            Environment.Exit(Run(() => new ZendaDex.Core.App()));
            return 0;
        }

        /// <summary>The command loop: prints what starting the app and each command printed; echoes commands read from a file or pipe.</summary>
        public static int Run(Func<Application> createApp)
        {
            using var phone = new Phone();
            Console.Write(phone.Start(createApp));
            string line;
            while (!phone.HasQuit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                Console.Write(phone.Execute(line));
            }
            return 0;
        }
    }
}
