// Stand-in for the device's screen and touch: the phone runs an app on its own main thread (ActivityThread.Main),
// does what the Android platform does for the page on screen (Appearing and Disappearing, the alert and action
// sheet dialogs), shows that page as text (its title, then each visible label, button, entry, switch, tab,
// toolbar item, list row with its context actions, date field, web page with its links and map pin, numbered) and
// takes commands: tap N|TEXT, type N TEXT, back, pause, resume, push TITLE|HTML, simplepush TITLE|TEXT,
// notifications, open N|TITLE, install PACKAGE, location LAT LON, quit.
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Donky.Core.Notifications;
using Donky.Messaging.Push.Logic;
using Donky.Messaging.Rich.Logic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Android.StandIn
{
	public sealed class Phone : IDisposable
	{
		/// <summary>
		/// How long the screen must stay the same, with the main thread idle and no request on the network,
		/// before it counts as settled: long enough for the short delays a tap starts (an animation, a pause
		/// between taps) to pass.
		/// </summary>
		static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(400);

		/// <summary>
		/// How a glyph of an icon font (a private use character) shows.
		/// </summary>
		const string Icon = "[icon]";

		static readonly FieldInfo TappedField = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);

		readonly Thread _main;
		readonly List<object> _dialogs = new List<object>();
		readonly HashSet<Page> _shown = new HashSet<Page>();
		List<Item> _items = new List<Item>();
		Looper _looper;
		Exception _crash;

		Phone(Assembly app)
		{
			Network.Listen();
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => AddDialog(alert));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => AddDialog(sheet));
			_main = new Thread(() =>
			{
				try
				{
					ActivityThread.Main(app);
				}
				catch (Exception e)
				{
					_crash = e;
				}
			}) { IsBackground = true, Name = "main" };
			_main.Start();
			while (_main.IsAlive && (Looper.MainLooper == null || Looper.MainLooper.Thread != _main))
				Thread.Sleep(5);
			_looper = Looper.MainLooper;
		}

		/// <summary>
		/// Turns the phone on and launches app's MainLauncher activity, as the home screen does; returns once
		/// its first screen has settled.
		/// </summary>
		public static Phone Start(Assembly app)
		{
			var phone = new Phone(app);
			phone.WaitForIdle();
			return phone;
		}

		/// <summary>
		/// The screen as it is now.
		/// </summary>
		public string Screen
		{
			get { return OnMain(Render) ?? Closed; }
		}

		/// <summary>
		/// False once the app has quit or crashed.
		/// </summary>
		public bool IsRunning
		{
			get { return _main.IsAlive && _looper != null && !_looper.HasQuit; }
		}

		string Closed
		{
			get { return _crash != null ? "(the app crashed: " + _crash + ")" : "(the app is closed)"; }
		}

		/// <summary>
		/// Runs one command on the screen as it is, waits until the screen settles again, and returns it.
		/// A command the screen cannot take returns a line that says why, then the screen.
		/// </summary>
		public string Run(string command)
		{
			var error = Do(command.Trim());
			var screen = WaitForIdle();
			return error == null ? screen : error + System.Environment.NewLine + screen;
		}

		/// <summary>
		/// Waits until the main thread is idle, no request is on the network, no animation runs and the
		/// screen has stayed the same for a moment (or timeout passes), and returns the screen.
		/// </summary>
		public string WaitForIdle(TimeSpan? timeout = null)
		{
			var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(15));
			string last = null;
			var since = DateTime.UtcNow;
			while (true)
			{
				if (!IsRunning)
					return Closed;
				string screen = null;
				if (_looper.IsIdle && Network.ActiveRequests == 0 && !Animating)
					screen = OnMain(() =>
					{
						SyncLifecycle();
						return Render();
					});
				if (screen == null || screen != last)
				{
					last = screen;
					since = DateTime.UtcNow;
				}
				else if (DateTime.UtcNow - since >= Quiet)
					return screen;
				if (DateTime.UtcNow > end)
					return last ?? Screen;
				Thread.Sleep(15);
			}
		}

		/// <summary>
		/// Waits until the settled screen meets condition (or timeout passes) and returns it.
		/// </summary>
		public string WaitFor(Func<string, bool> condition, TimeSpan? timeout = null)
		{
			var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(15));
			while (true)
			{
				var screen = WaitForIdle(end - DateTime.UtcNow);
				if (condition(screen) || DateTime.UtcNow >= end || !IsRunning)
					return screen;
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Turns the phone off: the app's main loop ends.
		/// </summary>
		public void Dispose()
		{
			MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
			_looper?.Quit();
			_main.Join(TimeSpan.FromSeconds(10));
		}

		/// <summary>
		/// The device on a console: prints the screen each time it changes, reads one command a line from
		/// input until quit or the end of input.
		/// </summary>
		public static void RunConsole(Assembly app, TextReader input, TextWriter output)
		{
			var commands = new System.Collections.Concurrent.BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null)
					commands.Add(line.Trim());
				commands.CompleteAdding();
			}) { IsBackground = true }.Start();
			using (var phone = Start(app))
			{
				string printed = null;
				while (true)
				{
					var screen = phone.WaitForIdle();
					if (screen != printed)
						output.WriteLine(printed = screen);
					if (!phone.IsRunning)
						return;
					string command;
					if (!commands.TryTake(out command, 100))
					{
						if (commands.IsCompleted)
							return;
						continue;
					}
					if (command == "quit")
						return;
					if (command.Length == 0)
						continue;
					output.WriteLine("> " + command);
					var error = phone.Do(command);
					if (error != null)
						output.WriteLine(error);
				}
			}
		}

		static bool Animating
		{
			get { return Forms.Animating; }
		}

		void AddDialog(object dialog)
		{
			lock (_dialogs)
				_dialogs.Add(dialog);
		}

		object Dialog
		{
			get
			{
				lock (_dialogs)
					return _dialogs.FirstOrDefault();
			}
		}

		T OnMain<T>(Func<T> func) where T : class
		{
			if (!IsRunning)
				return null;
			T result = null;
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				if (!new Handler(_looper).Post(() =>
				{
					try { result = func(); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				}))
					return null;
				while (!done.Wait(100))
					if (!IsRunning)
						return null;
			}
			if (error != null)
				throw new InvalidOperationException("The phone failed: " + error.Message, error);
			return result;
		}

		string Do(string command)
		{
			var verb = command.Split(' ')[0].ToLowerInvariant();
			var rest = command.Length > verb.Length ? command.Substring(verb.Length).Trim() : "";
			switch (verb)
			{
				case "tap":
					return OnMain(() => Tap(rest));
				case "type":
					var m = Regex.Match(rest, @"^(\d+) ?(.*)$");
					return m.Success ? OnMain(() => Type(int.Parse(m.Groups[1].Value), m.Groups[2].Value)) : "usage: type N TEXT";
				case "back":
					return OnMain(() =>
					{
						if (Dialog != null)
							return Answer(Dialog, null);
						Top?.OnBackPressed();
						return null;
					});
				case "pause":
					return OnMain<string>(() =>
					{
						Top?.PerformPause();
						Top?.PerformStop();
						return null;
					});
				case "resume":
					return OnMain<string>(() =>
					{
						Top?.PerformRestart();
						return null;
					});
				case "push":
					var parts = rest.Split(new[] { '|' }, 2);
					var title = parts[0].Trim();
					return DonkyNetwork.Deliver(new RichMessage { SenderDisplayName = title, Description = title, Body = parts.Length > 1 ? parts[1] : "" })
						? null : "nothing takes the message: the app has not started Donky's rich messaging";
				case "simplepush":
					var push = rest.Split(new[] { '|' }, 2);
					return DonkyNetwork.Deliver(new SimplePushMessage { SenderDisplayName = push[0].Trim(), Body = push.Length > 1 ? push[1] : "" })
						? null : "nothing takes the message: the app has not started Donky's push";
				case "notifications":
					return OnMain(Notifications);
				case "open":
					return OnMain(() => OpenNotification(rest));
				case "install":
					if (rest.Length == 0)
						return "usage: install PACKAGE";
					return OnMain<string>(() =>
					{
						Android.App.Application.Context.PackageManager.Install(rest);
						return null;
					});
				case "location":
					var at = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					double lat, lon;
					if (at.Length != 2 || !double.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat) || !double.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
						return "usage: location LAT LON";
					var manager = (Android.Locations.LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);
					manager.SetTestProviderLocation("gps", new Android.Locations.Location("gps") { Latitude = lat, Longitude = lon, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
					return null;
				case "quit":
					_looper.Quit();
					return null;
				default:
					return "unknown command: " + command;
			}
		}

		static NotificationManager Shade
		{
			get { return (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService); }
		}

		/// <summary>
		/// The notification shade pulled down: each notification posted, the latest first, numbered.
		/// </summary>
		string Notifications()
		{
			var posted = Shade.Posted;
			if (posted.Count == 0)
				return "[notifications] none";
			var text = new StringBuilder("[notifications]");
			for (var i = 0; i < posted.Count; i++)
				text.AppendLine().Append(i + 1).Append(" notification ").Append(posted[i].ContentTitle).Append(" - ").Append(posted[i].ContentText);
			return text.ToString();
		}

		/// <summary>
		/// A tap on notification N of the shade, or the one with that title.
		/// </summary>
		string OpenNotification(string target)
		{
			var posted = Shade.Posted;
			int number;
			var notification = int.TryParse(target, out number)
				? (number >= 1 && number <= posted.Count ? posted[number - 1] : null)
				: posted.FirstOrDefault(n => string.Equals(n.ContentTitle, target, StringComparison.OrdinalIgnoreCase));
			if (notification == null)
				return "no notification is " + target;
			Shade.Open(notification);
			return null;
		}

		static Activity Top
		{
			get { return ActivityThread.Activities.LastOrDefault(); }
		}

		static Page MainPage
		{
			get { return (Top as FormsApplicationActivity)?.FormsApplication?.MainPage; }
		}

		/// <summary>
		/// The pages on screen, outermost first: the app's page (or its top modal page), then each
		/// container's current page.
		/// </summary>
		static List<Page> ShownPages()
		{
			var pages = new List<Page>();
			var page = MainPage;
			if (page == null)
				return pages;
			page = page.Navigation.ModalStack.LastOrDefault() ?? page;
			while (page != null)
			{
				pages.Add(page);
				if (page is NavigationPage)
					page = ((NavigationPage)page).CurrentPage;
				else if (page is MultiPage<Page>)
					page = ((MultiPage<Page>)page).CurrentPage;
				else if (page is FlyoutPage)
					page = ((FlyoutPage)page).Detail;
				else
					page = null;
			}
			return pages;
		}

		/// <summary>
		/// As the platform's renderers do: a page on screen has a platform (it may show dialogs); one that
		/// comes on screen appears, one that leaves disappears.
		/// </summary>
		void SyncLifecycle()
		{
			var shown = ShownPages();
			foreach (var page in shown)
				page.IsPlatformEnabled = true;
			foreach (var gone in _shown.Where(p => !shown.Contains(p)).ToList())
			{
				_shown.Remove(gone);
				gone.SendDisappearing();
			}
			foreach (var page in shown)
				if (_shown.Add(page))
					page.SendAppearing();
			foreach (var webView in shown.SelectMany(WebViews).ToList())
				Renderer(webView);
		}

		/// <summary>
		/// The web views of a page, hidden ones too: the platform makes a renderer for each view of a page on screen.
		/// </summary>
		static IEnumerable<WebView> WebViews(Element element)
		{
			foreach (var child in ((IElementController)element).LogicalChildren.Where(c => !(c is Page)))
			{
				if (child is WebView)
					yield return (WebView)child;
				foreach (var inner in WebViews(child))
					yield return inner;
			}
		}

		sealed class Item
		{
			public string Kind;
			public string Text;
			public Action Tap;
			public Action<string> Type;
			public object Context;
		}

		string Render()
		{
			var pages = ShownPages();
			var text = new StringBuilder();
			var items = new List<Item>();
			var page = pages.LastOrDefault();
			if (page == null)
				return "(no page)";
			text.Append("== ").Append(page.GetType().Name).Append(string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title).Append(" ==");
			foreach (var shown in pages)
			{
				foreach (var tool in shown.ToolbarItems)
				{
					var controller = (IMenuItemController)tool;
					items.Add(new Item { Kind = "toolbar", Text = tool.Text, Tap = controller.Activate });
				}
				// A tab shows in the strip by its title; a page whose tabs have none shows only the current one.
				var tabs = shown as MultiPage<Page>;
				if (tabs != null)
					foreach (var tab in tabs.Children.Where(t => !string.IsNullOrEmpty(t.Title)))
					{
						var selected = tab;
						items.Add(new Item { Kind = tab == tabs.CurrentPage ? "tab*" : "tab", Text = tab.Title, Tap = () => tabs.CurrentPage = selected });
					}
			}
			Walk(page, items);

			var dialog = Dialog;
			for (var i = 0; i < items.Count; i++)
				text.AppendLine().Append(dialog == null ? (i + 1).ToString() : "-").Append(' ').Append(items[i].Kind).Append(' ').Append(items[i].Text);
			if (dialog != null)
			{
				items = DialogItems(dialog, text);
			}
			_items = items;
			return text.ToString();
		}

		List<Item> DialogItems(object dialog, StringBuilder text)
		{
			var items = new List<Item>();
			var alert = dialog as AlertArguments;
			if (alert != null)
			{
				text.AppendLine().Append("[alert] ").Append(alert.Title);
				if (!string.IsNullOrEmpty(alert.Message))
					text.AppendLine().Append(alert.Message);
				if (alert.Accept != null)
					items.Add(new Item { Kind = "button", Text = alert.Accept, Tap = () => Answer(alert, alert.Accept) });
				if (alert.Cancel != null)
					items.Add(new Item { Kind = "button", Text = alert.Cancel, Tap = () => Answer(alert, alert.Cancel) });
			}
			var sheet = dialog as ActionSheetArguments;
			if (sheet != null)
			{
				text.AppendLine().Append("[action sheet] ").Append(sheet.Title);
				foreach (var button in new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Cancel }).Where(b => b != null))
				{
					var choice = button;
					items.Add(new Item { Kind = "button", Text = button, Tap = () => Answer(sheet, choice) });
				}
			}
			for (var i = 0; i < items.Count; i++)
				text.AppendLine().Append(i + 1).Append(' ').Append(items[i].Kind).Append(' ').Append(items[i].Text);
			return items;
		}

		/// <summary>
		/// Closes a dialog with the button chosen; null is the back key (cancel).
		/// </summary>
		string Answer(object dialog, string button)
		{
			lock (_dialogs)
				_dialogs.Remove(dialog);
			var alert = dialog as AlertArguments;
			if (alert != null)
				alert.SetResult(button != null && button == alert.Accept);
			var sheet = dialog as ActionSheetArguments;
			if (sheet != null)
				sheet.SetResult(button ?? sheet.Cancel);
			return null;
		}

		void Walk(Element element, List<Item> items)
		{
			var visual = element as VisualElement;
			if (visual != null && !visual.IsVisible)
				return;
			var view = element as View;
			var tap = view == null ? null : TapOf(view);

			if (element is Label)
			{
				var label = (Label)element;
				var text = Regex.Replace(label.Text ?? label.FormattedText?.ToString() ?? "", @"[\uE000-\uF8FF]+", Icon);
				if (!string.IsNullOrEmpty(text) || tap != null)
					items.Add(new Item { Kind = tap != null ? "button" : "label", Text = text, Tap = tap, Context = label.BindingContext });
				return;
			}
			if (element is Button)
			{
				var button = (Button)element;
				items.Add(new Item { Kind = "button", Text = button.Text ?? FileName(button.ImageSource), Tap = ((IButtonController)button).SendClicked });
				return;
			}
			if (element is Entry || element is Editor || element is SearchBar)
			{
				var input = (InputView)element;
				var placeholder = (input as Entry)?.Placeholder ?? (input as SearchBar)?.Placeholder ?? (input as Editor)?.Placeholder;
				var entryText = (string)input.GetValue(input is SearchBar ? SearchBar.TextProperty : input is Entry ? Entry.TextProperty : Editor.TextProperty);
				items.Add(new Item
				{
					Kind = "entry",
					Text = (string.IsNullOrEmpty(placeholder) ? "" : "[" + placeholder + "] ") + ((input as Entry)?.IsPassword == true ? new string('*', entryText?.Length ?? 0) : entryText),
					Type = value =>
					{
						input.SetValue(input is SearchBar ? SearchBar.TextProperty : input is Entry ? Entry.TextProperty : Editor.TextProperty, value);
						(input as Entry)?.SendCompleted();
						(input as SearchBar)?.OnSearchButtonPressed();
					}
				});
				return;
			}
			if (element is DatePicker)
			{
				// A date field shows its date; typing a date (e.g. 1980-03-07) picks it.
				var picker = (DatePicker)element;
				items.Add(new Item { Kind = "date", Text = picker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Type = value => picker.Date = DateTime.Parse(value, CultureInfo.InvariantCulture) });
				return;
			}
			if (element is Switch)
			{
				var toggle = (Switch)element;
				items.Add(new Item { Kind = "switch", Text = toggle.IsToggled ? "on" : "off", Tap = () => toggle.IsToggled = !toggle.IsToggled });
				return;
			}
			if (element is Image)
			{
				var image = (Image)element;
				var name = FileName(image.Source);
				if (tap != null && name != null)
					items.Add(new Item { Kind = "image", Text = name, Tap = tap, Context = image.BindingContext });
				else if (name == null && (tap = TouchOf(image)) != null)
				{
					// A touch surface over its siblings (a swipe area over a picture, or over a layout that holds one) goes
					// by the picture it covers.
					var covered = (image.Parent as Layout)?.Children.SelectMany(Pictures).FirstOrDefault();
					if (covered != null)
						items.Add(new Item { Kind = "image", Text = covered, Tap = tap, Context = image.BindingContext });
				}
				return;
			}
			if (element is ListView)
			{
				Rows((ListView)element, items);
				return;
			}
			if (element is TableView)
			{
				var table = (TableView)element;
				var root = table.Root;
				for (var s = 0; s < root.Count; s++)
				{
					if (!string.IsNullOrEmpty(root[s].Title))
						items.Add(new Item { Kind = "label", Text = root[s].Title });
					for (var r = 0; r < root[s].Count; r++)
					{
						var sectionIndex = s;
						var rowIndex = r;
						items.Add(new Item { Kind = "row", Text = CellText(root[s][r]), Tap = () => ((ITableViewController)table).Model.RowSelected(sectionIndex, rowIndex) });
					}
				}
				return;
			}
			if (element is Map)
			{
				Pins((Map)element, items);
				return;
			}
			if (element is WebView)
			{
				// The page its native view has loaded: an HTML page by its text, any other by its address.
				var webView = (WebView)element;
				var native = Native<Android.Webkit.WebView>(Renderer(webView)?.ViewGroup);
				var html = native != null ? native.Data : (webView.Source as HtmlWebViewSource)?.Html;
				var shown = html != null ? Regex.Replace(WebUtility(html), @"\s+", " ").Trim() : native != null ? native.Url : (webView.Source as UrlWebViewSource)?.Url;
				// A page of nothing but an embedded frame (a video) shows by the address it embeds.
				if (string.IsNullOrEmpty(shown) && html != null)
					shown = System.Net.WebUtility.HtmlDecode(Regex.Match(html, @"<iframe[^>]*\ssrc=""([^""]*)""", RegexOptions.IgnoreCase).Groups[1].Value);
				if (!string.IsNullOrEmpty(shown))
					items.Add(new Item { Kind = "web", Text = shown });
				// Its links: a tap asks the native view's client and, unless that takes the address, loads it in place.
				if (native != null)
					foreach (Match link in Regex.Matches(html ?? "", @"<a\s[^>]*href=""([^""]*)""[^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
					{
						var href = link.Groups[1].Value;
						items.Add(new Item { Kind = "link", Text = WebUtility(link.Groups[2].Value).Trim(), Tap = () =>
						{
							if (native.WebViewClient?.ShouldOverrideUrlLoading(native, href) != true)
								native.LoadUrl(href);
						} });
					}
				return;
			}
			if (tap != null && !(element is Page))
			{
				// A tappable layout is one button, named by its texts (or its pictures).
				var inside = new List<Item>();
				foreach (var child in ((IElementController)element).LogicalChildren)
					Walk(child, inside);
				var name = string.Join(" ", inside.Where(i => (i.Kind == "label" || i.Kind == "button") && !string.IsNullOrWhiteSpace(i.Text) && i.Text != Icon).Select(i => i.Text));
				if (name.Length > 0)
					items.Add(new Item { Kind = "button", Text = name, Tap = tap });
				else if ((name = Pictures(element).FirstOrDefault()) != null)
					items.Add(new Item { Kind = "image", Text = name, Tap = tap });
				else if ((element.Parent as Layout)?.Children.OfType<WebView>().Any() == true)
				{
					// A blank touch surface over a web page (a video's picture) makes that page tappable.
					var covered = items.LastOrDefault(i => i.Kind == "web" && i.Tap == null);
					if (covered != null)
						covered.Tap = tap;
				}
				return;
			}
			var children = ((IElementController)element).LogicalChildren.ToList();
			if (children.Count == 0 && view != null && !(element is Layout))
			{
				// A view its renderer draws as native buttons (a segmented control): each is a button.
				foreach (var button in NativeButtons(Renderer(view)?.ViewGroup))
					items.Add(new Item { Kind = "button", Text = button.Text, Tap = () => button.PerformClick() });
				return;
			}
			foreach (var child in children)
				Walk(child, items);
		}

		static IEnumerable<Android.Widget.Button> NativeButtons(AView view)
		{
			var button = view as Android.Widget.Button;
			if (button != null && button.HasClickListener)
				yield return button;
			var group = view as AViewGroup;
			if (group != null)
				for (var i = 0; i < group.ChildCount; i++)
					foreach (var inner in NativeButtons(group.GetChildAt(i)))
						yield return inner;
		}

		static IEnumerable<string> Pictures(Element element)
		{
			var image = element as Image;
			if (image != null && FileName(image.Source) != null)
				yield return FileName(image.Source);
			foreach (var child in ((IElementController)element).LogicalChildren)
				foreach (var name in Pictures(child))
					yield return name;
		}

		/// <summary>
		/// The markers the map's renderer put on its native map (a tap clicks one; an open info window is a
		/// button of its own), or else the map's pins.
		/// </summary>
		void Pins(Map map, List<Item> items)
		{
			var native = Native<Android.Gms.Maps.MapView>(Renderer(map)?.ViewGroup)?.Map;
			if (native == null || native.Markers.Count == 0)
			{
				foreach (var pin in map.Pins)
					items.Add(new Item { Kind = "pin", Text = pin.Label });
				return;
			}
			foreach (var marker in native.Markers)
			{
				var clicked = marker;
				items.Add(new Item { Kind = "pin", Text = marker.Title, Tap = () => native.ClickMarker(clicked) });
				if (marker.IsInfoWindowShown)
				{
					var adapter = native.InfoWindowAdapter;
					var window = adapter == null ? null : adapter.GetInfoWindow(marker) ?? adapter.GetInfoContents(marker);
					var text = string.Join(" ", Texts(window));
					items.Add(new Item { Kind = "button", Text = text.Length > 0 ? text : marker.Title, Tap = () => native.ClickInfoWindow(clicked) });
				}
			}
		}

		static IEnumerable<string> Texts(AView view)
		{
			var text = view as Android.Widget.TextView;
			if (text != null && !string.IsNullOrEmpty(text.Text))
				yield return text.Text;
			var group = view as AViewGroup;
			if (group != null)
				for (var i = 0; i < group.ChildCount; i++)
					foreach (var inner in Texts(group.GetChildAt(i)))
						yield return inner;
		}

		static T Native<T>(AView view) where T : AView
		{
			if (view == null || view is T)
				return (T)view;
			var group = view as AViewGroup;
			if (group != null)
				for (var i = 0; i < group.ChildCount; i++)
				{
					var found = Native<T>(group.GetChildAt(i));
					if (found != null)
						return found;
				}
			return null;
		}

		/// <summary>
		/// The element's renderer, made (once) as the platform makes it when the element is first shown.
		/// </summary>
		static IVisualElementRenderer Renderer(VisualElement element)
		{
			var renderer = Platform.GetRenderer(element);
			if (renderer == null)
			{
				renderer = RendererFactory.GetRenderer(element);
				if (renderer != null)
					Platform.SetRenderer(element, renderer);
			}
			return renderer;
		}

		static string WebUtility(string html)
		{
			return System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " "));
		}

		void Rows(ListView list, List<Item> items)
		{
			var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			if (list.IsGroupingEnabled)
			{
				for (var g = 0; g < templated.Count; g++)
				{
					var group = templated.GetGroup(g);
					var header = CellText(group.HeaderContent);
					if (!string.IsNullOrEmpty(header))
						items.Add(new Item { Kind = "label", Text = header });
					for (var r = 0; r < group.Count; r++)
					{
						var groupIndex = g;
						var rowIndex = r;
						var cell = group[r];
						items.Add(new Item { Kind = "row", Text = CellText(cell), Tap = TouchIn((cell as ViewCell)?.View) ?? (() => list.NotifyRowTapped(groupIndex, rowIndex, cell)) });
					}
				}
				return;
			}
			for (var r = 0; r < templated.Count; r++)
			{
				var rowIndex = r;
				var cell = templated[r];
				var native = NativeCell(cell);
				if (native != null)
					// A cell drawn natively shows the texts of its native row; a tap clicks that row.
					items.Add(new Item { Kind = "row", Text = string.Join(" ", Texts(native).Where(t => !Regex.IsMatch(t, @"^[\uE000-\uF8FF]+$"))), Tap = () => native.PerformClick() });
				else
					items.Add(new Item { Kind = "row", Text = CellText(cell), Tap = TouchIn((cell as ViewCell)?.View) ?? (() => list.NotifyRowTapped(rowIndex, cell)) });
				// A row's context actions (a long press shows them) follow it.
				foreach (var action in cell.ContextActions)
					items.Add(new Item { Kind = "action", Text = action.Text, Tap = ((IMenuItemController)action).Activate });
			}
		}

		static AView NativeCell(Cell cell)
		{
			if (cell is TextCell || cell is SwitchCell || cell is EntryCell || cell is ViewCell)
				return null;
			var renderer = Registrar.Registered.GetHandlerForObject<CellRenderer>(cell);
			return renderer == null ? null : renderer.GetCell(cell, null, null, Android.App.Application.Context);
		}

		string CellText(Cell cell)
		{
			if (cell is TextCell)
			{
				var textCell = (TextCell)cell;
				return string.Join(" ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)));
			}
			if (cell is SwitchCell)
				return ((SwitchCell)cell).Text + (((SwitchCell)cell).On ? " on" : " off");
			if (cell is EntryCell)
				return ((EntryCell)cell).Label + " " + ((EntryCell)cell).Text;
			var viewCell = cell as ViewCell;
			if (viewCell?.View == null)
				return "";
			var inside = new List<Item>();
			Walk(viewCell.View, inside);
			return string.Join(" ", inside.Where(i => i.Kind != "image").Select(i => i.Text).Where(t => !string.IsNullOrEmpty(t)));
		}

		static string FileName(ImageSource source)
		{
			var file = source as FileImageSource;
			if (file != null)
				return string.IsNullOrEmpty(file.File) ? null : file.File;
			var uri = source as UriImageSource;
			return uri?.Uri?.ToString();
		}

		/// <summary>
		/// What a tap on view does through its tap gestures, if it has one that anything listens to: each
		/// single-tap recognizer runs, in order, as the platform runs them.
		/// </summary>
		static Action TapOf(View view)
		{
			var gestures = view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(g => g.NumberOfTapsRequired == 1).ToList();
			if (!gestures.Any(g => g.Command != null || TappedField?.GetValue(g) != null))
				return null;
			return () =>
			{
				foreach (var gesture in gestures)
					gesture.SendTapped(view);
			};
		}

		/// <summary>
		/// What a touch on view does through its renderer's native view, if that listens to touches: a
		/// finger down and up at one spot.
		/// </summary>
		static Action TouchOf(VisualElement element)
		{
			var renderer = Renderer(element);
			if (renderer == null)
				return null;
			var native = Touchable(renderer.ViewGroup);
			if (native == null)
				return null;
			return () =>
			{
				var time = System.Environment.TickCount64;
				native.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(time, time, Android.Views.MotionEventActions.Down, 1, 1, 0));
				native.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(time, time + 50, Android.Views.MotionEventActions.Up, 1, 1, 0));
			};
		}

		/// <summary>
		/// A touch on a row whose cell has a touch surface (a swipe area) lands on the topmost visible one, as a
		/// finger would; null when it has none.
		/// </summary>
		static Action TouchIn(Element element)
		{
			var view = element as VisualElement;
			if (view == null || !view.IsVisible)
				return null;
			foreach (var child in ((IElementController)element).LogicalChildren.Reverse())
			{
				var touch = TouchIn(child);
				if (touch != null)
					return touch;
			}
			return element is Image ? TouchOf(view) : null;
		}

		static AView Touchable(AView view)
		{
			if (view.HasTouchListener)
				return view;
			var group = view as AViewGroup;
			if (group != null)
				for (var i = 0; i < group.ChildCount; i++)
				{
					var found = Touchable(group.GetChildAt(i));
					if (found != null)
						return found;
				}
			return null;
		}

		string Tap(string target)
		{
			var item = Find(target);
			if (item == null)
				return "nothing on screen is " + target;
			// A caption does what the picture or button of the same item (its binding context) does.
			var page = ShownPages().LastOrDefault();
			if (item.Tap == null && item.Context != null && item.Context != page?.BindingContext)
				item = _items.FirstOrDefault(i => i.Tap != null && i.Context == item.Context) ?? item;
			if (item.Tap == null)
				return target + " does nothing when tapped";
			item.Tap();
			return null;
		}

		string Type(int number, string value)
		{
			if (number < 1 || number > _items.Count || _items[number - 1].Type == null)
				return "item " + number + " is not an entry";
			_items[number - 1].Type(value);
			return null;
		}

		Item Find(string target)
		{
			Render();
			int number;
			if (int.TryParse(target, out number))
				return number >= 1 && number <= _items.Count ? _items[number - 1] : null;
			return _items.FirstOrDefault(i => i.Tap != null && string.Equals(i.Text?.Trim(), target, StringComparison.OrdinalIgnoreCase))
				?? _items.FirstOrDefault(i => string.Equals(i.Text?.Trim(), target, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The requests the app has on the network now (HttpClient's active request count).
		/// </summary>
		static class Network
		{
			static MeterListener _listener;
			static long _active;

			public static long ActiveRequests
			{
				get { return Interlocked.Read(ref _active); }
			}

			public static void Listen()
			{
				lock (typeof(Network))
				{
					if (_listener != null)
						return;
					_listener = new MeterListener();
					_listener.InstrumentPublished = (instrument, listener) =>
					{
						if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
							listener.EnableMeasurementEvents(instrument);
					};
					_listener.SetMeasurementEventCallback<long>((instrument, value, tags, state) => Interlocked.Add(ref _active, value));
					_listener.Start();
				}
			}
		}
	}
}
