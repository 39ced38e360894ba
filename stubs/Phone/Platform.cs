// Stand-in for the Xamarin.Forms platform of a phone (a platform is not rebuilt): the services
// Xamarin.Forms asks of it, a main thread, and the HUD. It does the platform's part and no more.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using IxleTro.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

class PlatformServices : IPlatformServices, ISystemResourcesProvider
{
    readonly int mainThread = Environment.CurrentManagedThreadId;

    /// <summary>
    /// The work posted to the main thread, run by the phone between commands and while it waits.
    /// </summary>
    public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

    public bool IsInvokeRequired => Environment.CurrentManagedThreadId != mainThread;

    public string RuntimePlatform => Device.Android;

    public OSAppTheme RequestedTheme => OSAppTheme.Light;

    public void BeginInvokeOnMainThread(Action action) => Posted.Add(action);

    public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

    public Color GetNamedColor(string name) => Color.Default;

    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

    public IResourceDictionary GetSystemResources() => new ResourceDictionary();

    public void QuitApplication()
    {
    }

    public Ticker CreateTicker() => throw new NotSupportedException("no animations on this phone");

    public string GetHash(string input) => throw new NotSupportedException();

    public string GetMD5Hash(string input) => throw new NotSupportedException();

    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network on this phone");

    public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

    public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
}

/// <summary>
/// The platform's HUD: it prints what it shows, and the screen shows it while it is up.
/// </summary>
class Hud : IHudService
{
    public string Status;

    public void Show(string status, MaskType maskType, int progress = -1)
    {
        Status = status;
        Console.WriteLine("hud " + status);
    }

    public void ShowToast(string status, MaskType maskType, bool centered, int timeoutMs)
    {
        Console.WriteLine("toast " + status);
    }

    public void Dismiss()
    {
        Status = null;
        Console.WriteLine("hud dismissed");
    }
}
