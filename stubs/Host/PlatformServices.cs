// The Host is the phone's stand-in. This file stands in for the phone's platform under
// Xamarin.Forms: the main (UI) thread's queue, timers, the animation ticker, named font sizes,
// the screen, system styles and the app's storage folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Host
{
    /// <summary>
    /// The phone's main thread: work posted to it waits in a queue until the command loop runs it.
    /// As the thread's SynchronizationContext it also brings awaited continuations back, and it
    /// counts the async void methods (event handlers, commands) still under way.
    /// </summary>
    public sealed class MainQueue : SynchronizationContext
    {
        readonly ConcurrentQueue<(Action Work, bool Timer)> _work = new ConcurrentQueue<(Action, bool)>();
        readonly SemaphoreSlim _signal = new SemaphoreSlim(0);
        int _operations;

        /// <summary>The thread that runs the queue (the one executing commands).</summary>
        public Thread Thread { get; set; }

        public bool IsMainThread => Thread.CurrentThread == Thread;

        /// <summary>Async void methods started on this thread and not finished yet.</summary>
        public int Operations => Volatile.Read(ref _operations);

        /// <summary>Queues work; timer work does not count as the app being busy.</summary>
        public void Enqueue(Action work, bool timer = false)
        {
            _work.Enqueue((work, timer));
            _signal.Release();
        }

        public bool TryTake(out (Action Work, bool Timer) item) => _work.TryDequeue(out item);

        public void WaitForWork(TimeSpan timeout) => _signal.Wait(timeout);

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Enqueue(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
            if (error != null) throw new TargetInvocationException(error);
        }

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>
    /// Xamarin.Forms' view of the phone (Device.PlatformServices): Android, a phone-sized screen,
    /// timers and the ticker run through the main queue.
    /// </summary>
    public sealed class PhonePlatform : IPlatformServices
    {
        #region [ Setup ]

        public static readonly PhonePlatform Instance = new PhonePlatform();
        static bool s_installed;
        static int s_httpInFlight;

        /// <summary>The main thread's queue; each start of an app gets a new one, as a new process would.</summary>
        public MainQueue Main { get; private set; } = new MainQueue();

        /// <summary>Stops the old app's timers and gives the main thread a fresh queue.</summary>
        public void Reset()
        {
            StopTimers();
            Main = new MainQueue();
        }

        /// <summary>Where the platform prints what the phone would show outside the app (opened links, quit).</summary>
        public Action<string> Output { get; set; } = Console.WriteLine;

        static long s_httpLastTicks;

        /// <summary>HTTP requests sent and not answered yet.</summary>
        public static int HttpInFlight => Volatile.Read(ref s_httpInFlight);

        /// <summary>When an HTTP request last went out or was answered.</summary>
        public static DateTime HttpLastActivity => new DateTime(Interlocked.Read(ref s_httpLastTicks), DateTimeKind.Utc);

        /// <summary>Makes Xamarin.Forms run on this platform; done once per process.</summary>
        public static void Install()
        {
            if (s_installed) return;
            s_installed = true;
            Device.PlatformServices = Instance;
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        #endregion

        #region [ Main thread and timers ]

        readonly List<Timer> _timers = new List<Timer>();
        readonly Dictionary<Timer, DateTime> _firstTicks = new Dictionary<Timer, DateTime>();

        public bool IsInvokeRequired => !Main.IsMainThread;

        public void BeginInvokeOnMainThread(Action action) => Main.Enqueue(action);

        /// <summary>
        /// Runs callback on the main thread every interval while it returns true. Until its first
        /// tick a timer counts as pending work (a splash screen's delay), after that it does not.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Main.Enqueue(() =>
            {
                bool again = false;
                try { again = callback(); }
                finally
                {
                    lock (_timers)
                    {
                        _firstTicks.Remove(timer);
                        if (again && _timers.Contains(timer)) timer.Change(interval, Timeout.InfiniteTimeSpan);
                        else { _timers.Remove(timer); timer.Dispose(); }
                    }
                }
            }, timer: true));
            lock (_timers)
            {
                _timers.Add(timer);
                _firstTicks[timer] = DateTime.UtcNow + interval;
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>Whether a timer that has not ticked yet is due before the given time.</summary>
        public bool TimerDueBefore(DateTime time)
        {
            lock (_timers)
                foreach (var due in _firstTicks.Values)
                    if (due <= time) return true;
            return false;
        }

        /// <summary>Stops every timer (a new app starts with none).</summary>
        public void StopTimers()
        {
            lock (_timers)
            {
                foreach (var t in _timers) t.Dispose();
                _timers.Clear();
                _firstTicks.Clear();
            }
        }

        public Ticker CreateTicker() => new PhoneTicker();

        /// <summary>Drives animations: a 60 Hz tick on the main thread while any animation runs.</summary>
        sealed class PhoneTicker : Ticker
        {
            Timer _timer;
            int _queued;

            protected override void EnableTimer()
            {
                _timer ??= new Timer(_ =>
                {
                    if (Interlocked.Exchange(ref _queued, 1) == 0)
                        Instance.Main.Enqueue(() => { _queued = 0; SendSignals(); }, timer: true);
                }, null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        #endregion

        #region [ Device ]

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using var md5 = MD5.Create();
            return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        /// <summary>Android's sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return targetElementType == typeof(Button) ? 14 : 16;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>No renderer measures text here, so every view asks for a line-sized box.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));

        static readonly HttpClient s_http = new HttpClient();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => s_http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        public void OpenUriAction(Uri uri) => Output("[open] " + uri);

        public void QuitApplication() => Output("[quit]");

        #endregion

        #region [ Pieces the platform registers ]

        /// <summary>A phone screen: 1080x1920 pixels, 360x640 units, portrait.</summary>
        sealed class PhoneInfo : DeviceInfo
        {
            public PhoneInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        /// <summary>The system text styles the phone offers as resources.</summary>
        public sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var d = new ResourceDictionary();
                var styles = new Dictionary<string, double>
                {
                    [Device.Styles.TitleStyleKey] = 24, [Device.Styles.SubtitleStyleKey] = 16,
                    [Device.Styles.BodyStyleKey] = 16, [Device.Styles.CaptionStyleKey] = 12,
                    [Device.Styles.ListItemTextStyleKey] = 16, [Device.Styles.ListItemDetailTextStyleKey] = 14,
                };
                foreach (var s in styles)
                {
                    var style = new Style(typeof(Label));
                    style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = s.Value });
                    d[s.Key] = style;
                }
                return d;
            }
        }

        /// <summary>The app's private storage: a folder beside the program.</summary>
        sealed class AppStorage : IIsolatedStorageFile
        {
            static readonly string Root = Path.Combine(AppContext.BaseDirectory, "phone-storage");

            static string Full(string path) => Path.Combine(Root, path.TrimStart('/', '\\'));

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }

        /// <summary>Counts HTTP requests in flight from .NET's HTTP diagnostics.</summary>
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            const string Request = "System.Net.Http.Request", Response = "System.Net.Http.Response";

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, (name, _, __) => name == Request || name == Response);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == Request) Interlocked.Increment(ref s_httpInFlight);
                else if (e.Key == Response) Interlocked.Decrement(ref s_httpInFlight);
                Interlocked.Exchange(ref s_httpLastTicks, DateTime.UtcNow.Ticks);
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        #endregion
    }
}
