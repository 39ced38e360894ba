// Stand-in for a phone running the app (a device is not rebuilt): it starts App on the platform
// stand-in, prints the screen as text and takes taps and typing, one command a line on standard
// input: show, tap TEXT, set N VALUE, enter N, wait TEXT, quit. The README tells what each does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using IxleTro;
using IxleTro.Globals;
using IxleTro.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

public class Phone
{
    static readonly Hud hud = new Hud();
    static readonly object alerts = new object();
    static string easypay;

    readonly PlatformServices platform = new PlatformServices();
    readonly HashSet<Page> shown = new HashSet<Page>();
    readonly List<VisualElement> inputs = new List<VisualElement>();
    readonly List<(string Text, Action Tap)> tappables = new List<(string, Action)>();
    TabbedPage tabs;
    VisualElement focused;

    static Phone()
    {
        MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, alert) =>
        {
            Console.WriteLine($"alert {alert.Title}: {alert.Message}");
            alert.SetResult(true);
        });
    }

    static void Main()
    {
        var phone = Start();
        var commands = new BlockingCollection<Action>();
        var running = true;
        new Thread(() =>
        {
            // Its own reader: a Console.ReadLine that waits holds up Console.WriteLine elsewhere.
            var input = new StreamReader(Console.OpenStandardInput());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var command = line;
                commands.Add(() => running = phone.Run(command));
            }
            commands.Add(() => running = false);
        }) { IsBackground = true }.Start();

        // The main thread runs posted work first, then the next command.
        while (running)
        {
            BlockingCollection<Action>.TakeFromAny(new[] { phone.platform.Posted, commands }, out var action);
            action();
            phone.Present();
        }
    }

    /// <summary>
    /// Starts App on this thread, as a platform does, with its API address at EASYPAY_URL or at an
    /// easypay stand-in started here, and prints the screen.
    /// </summary>
    public static Phone Start()
    {
        var phone = new Phone();
        Device.PlatformServices = phone.platform;
        DependencyService.RegisterSingleton<ISystemResourcesProvider>(phone.platform);
        DependencyService.RegisterSingleton<IHudService>(hud);
        hud.Status = null;
        easypay = easypay ?? Environment.GetEnvironmentVariable("EASYPAY_URL") ?? Easypay.Start();
        Vars.ApiUrl = easypay;

        phone.tabs = (TabbedPage)new App().MainPage;
        phone.Run("show");
        return phone;
    }

    /// <summary>
    /// Runs one command; false for quit.
    /// </summary>
    public bool Run(string command)
    {
        var words = command.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "show":
                Console.WriteLine(Screen());
                break;
            case "tap":
                Screen();
                var target = tappables.FirstOrDefault(tappable => tappable.Text == argument);
                if (target.Tap == null)
                    Console.WriteLine($"nothing shows \"{argument}\"");
                else
                    target.Tap();
                break;
            case "set":
                var value = argument.Contains(' ') ? argument.Substring(argument.IndexOf(' ') + 1) : "";
                switch (Input(argument.Split(' ')[0]))
                {
                    case Entry entry:
                        entry.Text = value;
                        break;
                    case Picker picker:
                        picker.SelectedIndex = picker.Items.IndexOf(value);
                        break;
                    case DatePicker date:
                        date.Date = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        break;
                }
                break;
            case "enter":
                (Input(argument) as Entry)?.SendCompleted();
                break;
            case "wait":
                Wait(argument);
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine("commands: show, tap TEXT, set N VALUE, enter N, wait TEXT, quit");
                break;
        }
        Present();
        return true;
    }

    Page Current
    {
        get
        {
            Page page = tabs;
            while (page is IPageContainer<Page> container)
                page = container.CurrentPage;
            return page;
        }
    }

    /// <summary>
    /// The tabs, the page's title, the HUD while it is up, then each visible view in tree order;
    /// it also notes the inputs, by number, and what a tap can reach, by the text shown.
    /// </summary>
    string Screen()
    {
        inputs.Clear();
        tappables.Clear();
        var lines = new List<string> { string.Join(" | ", tabs.Children.Select(tab => tab == tabs.CurrentPage ? $"*{tab.Title}*" : tab.Title)) };
        var page = Current;
        if (!string.IsNullOrEmpty(page.Title))
            lines.Add($"= {page.Title} =");
        if (hud.Status != null)
            lines.Add($"(hud {hud.Status})");

        Walk(page, lines);
        foreach (var tab in tabs.Children)
            tappables.Add((tab.Title, () => tabs.CurrentPage = tab));
        return string.Join(Environment.NewLine, lines);
    }

    void Walk(Element element, List<string> lines)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            return;

        switch (element)
        {
            case Label label:
                var spans = label.FormattedText?.Spans ?? new List<Span>();
                var text = label.FormattedText == null ? label.Text : string.Concat(spans.Select(span => span.Text));
                if (!string.IsNullOrWhiteSpace(text))
                {
                    lines.Add(text);
                    tappables.Add((text, () => Touch(label, label)));
                    foreach (var span in spans)
                        tappables.Add((span.Text, () => Touch(span, label)));
                }
                return;
            case Button button:
                var shownAs = string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text;
                lines.Add($"[{shownAs}]");
                tappables.Add((shownAs, () =>
                {
                    if (button.InputTransparent)
                        Touch(button, button);
                    else
                        button.SendClicked();
                }));
                return;
            case Entry entry:
                Input(entry, entry.TextColor == Color.Red ? $"{entry.Text} (red)" : entry.Text, lines);
                return;
            case Picker picker:
                Input(picker, $"<{(picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex])}>", lines);
                return;
            case DatePicker date:
                Input(date, $"<{date.Date:yyyy-MM-dd}>", lines);
                return;
        }

        foreach (var child in ((IElementController)element).LogicalChildren)
            Walk(child, lines);
    }

    void Input(VisualElement input, string text, List<string> lines)
    {
        inputs.Add(input);
        lines.Add($"[{inputs.Count}] {text}");
        input.FocusChangeRequested -= OnFocusChangeRequested;
        input.FocusChangeRequested += OnFocusChangeRequested;
    }

    /// <summary>
    /// Input N of the screen, focused.
    /// </summary>
    VisualElement Input(string number)
    {
        Screen();
        if (int.TryParse(number, out var n) && n >= 1 && n <= inputs.Count)
        {
            Focus(inputs[n - 1]);
            return inputs[n - 1];
        }
        Console.WriteLine($"no input [{number}] on screen");
        return null;
    }

    /// <summary>
    /// A touch reaches every TapGestureRecognizer of the element touched or of its nearest
    /// ancestor that has one, passing through InputTransparent views.
    /// </summary>
    static void Touch(Element touched, View sender)
    {
        for (var element = touched; element != null; element = element.Parent)
        {
            var taps = (element as GestureElement)?.GestureRecognizers ?? (element as View)?.GestureRecognizers;
            if (taps == null || taps.Count == 0 || (element as VisualElement)?.InputTransparent == true)
                continue;

            foreach (var tap in taps.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(element as View ?? sender);
            return;
        }
    }

    void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs request)
    {
        var input = (VisualElement)sender;
        if (request.Focus)
        {
            Focus(input);
            Console.WriteLine($"focus [{inputs.IndexOf(input) + 1}]");
        }
        else if (focused == input)
        {
            Focus(null);
        }
        request.Result = true;
    }

    /// <summary>
    /// Focuses the input given; the one focused before is unfocused first.
    /// </summary>
    void Focus(VisualElement input)
    {
        if (input == focused)
            return;

        var before = focused;
        focused = input;
        ((IElementController)before)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        ((IElementController)input)?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
    }

    /// <summary>
    /// Runs posted work until the text is on screen, for 10 s at most.
    /// </summary>
    void Wait(string text)
    {
        var until = DateTime.Now.AddSeconds(10);
        while (true)
        {
            if (platform.Posted.TryTake(out var work))
            {
                work();
                Present();
                continue;
            }
            if (Screen().Contains(text))
                return;

            var left = until - DateTime.Now;
            if (left <= TimeSpan.Zero)
            {
                Console.WriteLine($"gave up waiting for \"{text}\"");
                return;
            }
            if (platform.Posted.TryTake(out work, left))
            {
                work();
                Present();
            }
        }
    }

    /// <summary>
    /// The first time a page shows, it is enabled, and each of its web views starts loading its
    /// source: nothing loads here, so each reports a failure on the main thread.
    /// </summary>
    void Present()
    {
        var page = Current;
        if (!shown.Add(page))
            return;

        page.IsPlatformEnabled = true;
        foreach (var web in Tree(page).OfType<WebView>())
        {
            var url = (web.Source as UrlWebViewSource)?.Url;
            web.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url));
            Console.WriteLine("web " + url);
            platform.BeginInvokeOnMainThread(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Failure)));
        }
    }

    static IEnumerable<Element> Tree(Element element)
    {
        return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));
    }
}
