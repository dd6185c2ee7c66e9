// The phone's part for the shared app on this machine: starts it as MainActivity does, prints
// what the screen shows and plays taps, typing, swipes and the back button on its elements.
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Phone
    {
        public const double Width = 400;
        public const double Height = 800;

        readonly MainLoop _Loop = new MainLoop();

        public Application App { get; private set; }
        public Page Page => App.MainPage;

        /// <summary>
        /// Does what MainActivity does: Forms on this platform, then the shared App, laid out on
        /// the screen and started. The launch hands in the backend's address, and optionally a
        /// notification id and a push token.
        /// </summary>
        public void Start(string apiUrl, string propertiesFile, string idNotification = null, string token = null)
        {
            Core.SDK.Handler.BaseEndpoint = apiUrl;
            PropertiesFile.Path = propertiesFile;
            Device.PlatformServices = new PlatformServices(_Loop);
            Device.Info = new Screen();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            // Alerts are only printed and answered at once with false, the cancel choice. On a
            // device the dialog stays up, and the awaiting code resumes only when the user picks a
            // button.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"ALERT {alert.Title}: {alert.Message} [{alert.Cancel}]");
                alert.SetResult(false);
            });

            Run(() =>
            {
                App = global::App.App.Current;
                if (idNotification != null) App.Properties["idNotification"] = idNotification;
                if (token != null) App.Properties["token"] = token;
                EnablePlatform(App);
                App.DescendantAdded += (sender, e) => EnablePlatform(e.Element);
                App.SendStart();
                Page.Layout(new Rectangle(0, 0, Width, Height));
            });
        }

        /// <summary>
        /// Starts the app again (a new MainPage), as a new launch would, optionally from a
        /// notification.
        /// </summary>
        public void Restart(string idNotification = null)
        {
            Run(() =>
            {
                App.MainPage = new global::App.MainPage();
                if (idNotification != null) App.Properties["idNotification"] = idNotification;
                EnablePlatform(Page);
                Page.Layout(new Rectangle(0, 0, Width, Height));
            });
        }

        /// <summary>
        /// Runs an action on the main thread, then lets the app's work settle.
        /// </summary>
        public void Run(Action action)
        {
            _Loop.Post(_ => action(), null);
            _Loop.Pump();
        }

        static void EnablePlatform(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (visual is WebView web) web.PropertyChanged += WebView_PropertyChanged;
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                EnablePlatform(child);
            }
        }

        /// <summary>
        /// A new source is loaded and reported as a renderer does.
        /// </summary>
        static void WebView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var web = (WebView)sender;
            if (e.PropertyName != WebView.SourceProperty.PropertyName || !(web.Source is UrlWebViewSource source)) return;
            // Only Navigated is raised here, always as a success and with nothing fetched. A
            // platform renderer raises Navigating first, loads the page and reports the real
            // result, failures included.
            Device.BeginInvokeOnMainThread(() =>
                web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, WebNavigationResult.Success)));
        }

        #region Screen

        /// <summary>
        /// One thing that the screen shows: an element, or a row of a list drawn through its
        /// template.
        /// </summary>
        class Shown
        {
            public Element Element;
            public string Name;
            public string Owner;
            public string Text;
            public Rectangle Bounds;
            public Action Touch;
        }

        /// <summary>
        /// The visible elements on the screen, in drawing order, under their named view.
        /// </summary>
        public string Screen()
        {
            var text = new StringBuilder();
            string owner = null;
            foreach (var shown in Visible())
            {
                if (shown.Owner != owner)
                {
                    owner = shown.Owner;
                    text.AppendLine("[" + owner + "]");
                }
                text.AppendLine("  " + shown.Text);
            }
            return text.ToString();
        }

        List<Shown> Visible()
        {
            var names = new Dictionary<Element, string>();
            var all = new List<Shown>();
            var occluders = new List<(Element Element, Rectangle Bounds)>();
            _RowLeaves.Clear();
            Collect(Page, names, "", false, all, occluders);
            var screen = new Rectangle(0, 0, Width, Height);
            return all.Where(s => s.Bounds.IntersectsWith(screen) && !occluders.Any(o =>
                    o.Element != s.Element && !IsAncestor(o.Element, s.Element)
                    && DrawnAfter(o.Element, s.Element) && o.Bounds.Contains(s.Bounds.Center)))
                .ToList();
        }

        readonly Dictionary<Element, int> _Order = new Dictionary<Element, int>();

        bool DrawnAfter(Element a, Element b) => _Order.TryGetValue(a, out int ia) && _Order.TryGetValue(b, out int ib) && ia > ib;

        static bool IsAncestor(Element ancestor, Element element)
        {
            for (Element e = element?.Parent; e != null; e = e.Parent)
            {
                if (e == ancestor) return true;
            }
            return false;
        }

        void Collect(Element element, Dictionary<Element, string> names, string owner, bool scrolled, List<Shown> all, List<(Element, Rectangle)> occluders)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0)) return;
            if (element == Page) _Order.Clear();
            _Order[element] = _Order.Count;
            NameFields(element, names);
            if (names.TryGetValue(element, out string name) && (element is Layout || element is Page)) owner = name;
            var bounds = element is VisualElement v ? OnScreen(v) : default;
            // What lies in a scroll view is on the screen while the scroll view is: it scrolls.
            if (scrolled && element is VisualElement) bounds = ScrolledBounds(element);
            if (element is ScrollView) scrolled = true;

            if (element is Layout layer && layer.BackgroundColor != Color.Default
                && layer.BackgroundColor.A >= 0.5 && layer.Opacity >= 0.5)
            {
                occluders.Add((element, bounds));
            }

            string described = Describe(element, name);
            if (described != null)
            {
                all.Add(new Shown { Element = element, Name = name, Owner = owner, Text = described, Bounds = bounds });
            }

            switch (element)
            {
                case ListView list:
                    for (int i = 0; i < list.TemplatedItems.Count; i++)
                    {
                        Cell cell = list.TemplatedItems[i];
                        int index = i;
                        AddRow(all, cell is ViewCell viewCell ? viewCell.View : null, owner, bounds, i,
                            () => list.NotifyRowTapped(index, cell));
                    }
                    return;
                case ItemsView items when items.ItemTemplate != null && items.ItemsSource != null:
                    int row = 0;
                    foreach (object item in items.ItemsSource)
                    {
                        var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                        var view = (View)template.CreateContent();
                        view.BindingContext = item;
                        view.Parent = items;
                        AddRow(all, view, owner, bounds, row++, null);
                    }
                    return;
            }

            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                Collect(child, names, owner, scrolled, all, occluders);
            }
        }

        void AddRow(List<Shown> all, View view, string owner, Rectangle bounds, int index, Action touch)
        {
            if (view == null) return;
            var parts = new List<string>();
            var leaves = new List<Element>();
            Leaves(view, parts, leaves);
            _Order[view] = _Order.Count;
            var shown = new Shown { Element = view, Owner = owner, Text = $"row {index + 1}: " + string.Join(" | ", parts), Bounds = bounds, Touch = touch };
            all.Add(shown);
            foreach (var leaf in leaves)
            {
                _Order[leaf] = _Order[view];
            }
            _RowLeaves[shown] = leaves;
        }

        readonly Dictionary<Shown, List<Element>> _RowLeaves = new Dictionary<Shown, List<Element>>();

        static void Leaves(Element element, List<string> parts, List<Element> leaves)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            string described = Describe(element, null);
            if (described != null)
            {
                parts.Add(described);
                leaves.Add(element);
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                Leaves(child, parts, leaves);
            }
        }

        static string Describe(Element element, string name)
        {
            string named = name == null ? "" : " " + name;
            string state = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : "";
            if (element is VisualElement dimmed && dimmed.Opacity < 1 && dimmed.Opacity > 0 && !(element is Layout)) state += $" (opacity {dimmed.Opacity:0.##})";
            switch (element)
            {
                case Label label: return string.IsNullOrEmpty(label.Text) ? null : $"label{named}: {label.Text}";
                case Button button: return $"button{named}: {button.Text}{state}";
                case global::App.Renderer.EntryAppRenderer bordered when bordered.BorderColor == Color.Red:
                    return $"entry{named} [{bordered.Placeholder}]: {bordered.Text} (red border)";
                case Entry entry: return $"entry{named} [{entry.Placeholder}]: {entry.Text}";
                case Switch toggle: return $"switch{named}: {(toggle.IsToggled ? "on" : "off")}{state}";
                case CheckBox check: return $"check{named}: {(check.IsChecked ? "on" : "off")}";
                case Image image: return ImageSource(image) == null ? null : $"image{named}: {ImageSource(image)}{state}";
                case WebView web: return $"web{named}: {(web.Source as UrlWebViewSource)?.Url}";
                case ActivityIndicator busy: return busy.IsRunning ? $"busy{named}" : null;
                default: return null;
            }
        }

        static string ImageSource(Image image) => image.Source switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => null,
        };

        /// <summary>
        /// The x:Name fields of the app's pages and views.
        /// </summary>
        static void NameFields(Element element, Dictionary<Element, string> names)
        {
            if (element.GetType().Assembly != typeof(global::App.App).Assembly) return;
            foreach (var field in element.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(element) is Element named
                    && field.GetCustomAttributes(typeof(System.CodeDom.Compiler.GeneratedCodeAttribute), false).Length > 0)
                {
                    names[named] = field.Name;
                }
            }
        }

        /// <summary>
        /// Where an element lies on the screen, through its parents' positions, translations and
        /// scales (about their anchors).
        /// </summary>
        static Rectangle OnScreen(VisualElement visual)
        {
            var r = new Rectangle(0, 0, visual.Width, visual.Height);
            for (Element e = visual; e is VisualElement v; e = e.Parent)
            {
                double ax = v.AnchorX * v.Width, ay = v.AnchorY * v.Height;
                r = new Rectangle(ax + (r.X - ax) * v.Scale, ay + (r.Y - ay) * v.Scale, r.Width * v.Scale, r.Height * v.Scale);
                r = r.Offset(v.X + v.TranslationX, v.Y + v.TranslationY);
                if (e.Parent is ScrollView scroll) r = r.Offset(-scroll.ScrollX, -scroll.ScrollY);
            }
            return r;
        }

        static Rectangle ScrolledBounds(Element element)
        {
            for (Element e = element; e != null; e = e.Parent)
            {
                if (e is ScrollView scroll) return OnScreen(scroll);
            }
            return default;
        }

        #endregion

        #region Touch

        /// <summary>
        /// Plays one step: tap TARGET, type ENTRY TEXT, swipe TARGET [left|right|up|down], back.
        /// A target is an element's x:Name, its text or its image source. Returns what was printed
        /// and the screen after the app's work has settled.
        /// </summary>
        public string Step(string line)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                string[] words = line.Trim().Split(' ', 2);
                string rest = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "tap": Run(() => Tap(rest)); break;
                    case "type":
                        string[] typed = rest.Split(' ', 2);
                        Run(() => Type(typed[0], typed.Length > 1 ? typed[1] : ""));
                        break;
                    case "swipe": Run(() => Swipe(rest)); break;
                    // When the page does not handle back, this only prints. On Android the
                    // activity's default back handling would run and the app would leave the
                    // screen, but here later steps still act on the same pages.
                    case "back": Run(() => { if (!Page.SendBackButtonPressed()) Console.WriteLine("BACK: the app closes"); }); break;
                    case "": case "show": Run(() => { }); break;
                    default: Console.WriteLine("steps: tap TARGET | type ENTRY TEXT | swipe TARGET [left|right|up|down] | back | show | quit"); break;
                }
                Console.WriteLine("--- screen ---");
                Console.Write(Screen());
            }
            finally
            {
                Console.SetOut(console);
            }
            console.Write(output.ToString());
            return output.ToString();
        }

        /// <summary>
        /// The topmost shown element that the target names, and the row it lies in, if any; else
        /// a named element that shows nothing of its own.
        /// </summary>
        (Element Element, Shown Row) Find(string target)
        {
            var shown = Visible();
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                var s = shown[i];
                if (_RowLeaves.TryGetValue(s, out var leaves))
                {
                    var leaf = leaves.LastOrDefault(l => Matches(l, target, null));
                    if (leaf != null) return (leaf, s);
                    continue;
                }
                if (Matches(s.Element, target, s.Name)) return (s.Element, null);
            }
            return (FindNamed(target), null);
        }

        static bool Matches(Element element, string target, string name)
        {
            if (name == target) return true;
            switch (element)
            {
                case Label label: return label.Text == target;
                case Button button: return button.Text == target;
                case Image image: return ImageSource(image) == target;
                case Entry entry: return entry.Placeholder == target;
                default: return false;
            }
        }

        /// <summary>
        /// Finds a named element even where it shows nothing of its own (a layout with a gesture).
        /// </summary>
        Element FindNamed(string target)
        {
            var names = new Dictionary<Element, string>();
            Element found = null;
            void Walk(Element element)
            {
                if (element is VisualElement visual && !visual.IsVisible) return;
                NameFields(element, names);
                if (names.TryGetValue(element, out string name) && name == target) found = element;
                foreach (Element child in ((IElementController)element).LogicalChildren) Walk(child);
            }
            Walk(Page);
            return found;
        }

        void Tap(string target)
        {
            var (element, row) = Find(target);
            if (element == null) { Console.WriteLine("TAP: nothing shows " + target); return; }
            // The nearest thing at or above the element that takes a touch takes it.
            for (Element e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement v && !v.IsEnabled) { Console.WriteLine("TAP: " + target + " is disabled"); return; }
                switch (e)
                {
                    // Only Clicked is raised; a real touch on a device also raises Pressed and
                    // Released around it.
                    case Button button: button.SendClicked(); return;
                    case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                    case CheckBox check: check.IsChecked = !check.IsChecked; return;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        // Every tap recognizer fires once, whatever its NumberOfTapsRequired. On a
                        // device, a recognizer that needs two taps fires only on a double tap.
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
                        return;
                }
                if (row != null && e == row.Element)
                {
                    row.Touch?.Invoke();
                    return;
                }
            }
            Console.WriteLine("TAP: " + target + " takes no touch");
        }

        void Type(string target, string text)
        {
            var (element, _) = Find(target);
            if (element is Entry entry) entry.Text = text;
            else Console.WriteLine("TYPE: no entry " + target);
        }

        void Swipe(string rest)
        {
            string[] words = rest.Split(' ');
            var direction = SwipeDirection.Left;
            string target = rest;
            if (words.Length > 1 && Enum.TryParse(words[^1], true, out SwipeDirection parsed))
            {
                direction = parsed;
                target = string.Join(" ", words[..^1]);
            }
            var (element, _) = Find(target);
            for (Element e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any())
                {
                    foreach (var swipe in view.GestureRecognizers.OfType<SwipeGestureRecognizer>().ToList()) swipe.SendSwiped(view, direction);
                    return;
                }
            }
            Console.WriteLine("SWIPE: " + target + " takes no swipe");
        }

        #endregion
    }
}
