// Plain stand-in for the browser engine behind mono's System.Windows.Forms.WebBrowser. The real engine is
// a host program (a browser) and is not rebuilt here. With MONO_BROWSER_ENGINE=webkit, mono's
// Mono.WebBrowser.Manager loads the assembly "mono-webkit" (Assembly.LoadWithPartialName, found in the
// exe's folder) and creates Mono.WebKit.WebBrowser, used through Mono.WebBrowser.IWebBrowser.
//
// What it does:
// - Loads local HTML files only (a path or a file: URL; about:blank is an empty page; anything else, or a
//   file that cannot be read, gives a short error page). HTML is read plainly with regexes: the <title>,
//   the <a href=...>text</a> links and the remaining text with its tags stripped (see Dom.cs). No CSS,
//   images, scripts, forms or frames.
// - Shows the title, the text lines and the links (Labels and LinkLabels, one per line) in a scrolling
//   Panel added to the WebBrowser control, found from the window handle given to Load (Control.FromHandle).
// - Raises LoadStarted (mono turns it into the Navigating event), LoadCommited (Navigated) and
//   LoadFinished (DocumentCompleted), later on the UI thread (posted with BeginInvoke) as a real engine
//   does; a newer navigation request replaces one that has not started yet. Content given to Render
//   (WebBrowser.DocumentText/DocumentStream) is shown as about:blank through the same events.
// - Cancel: mono 6.8's WebBrowser raises Navigating with its own event args and does not copy their Cancel
//   back into LoadStartedEventArgs. So, before raising LoadStarted, the engine puts its own handler last
//   on the control's Navigating event and reads Cancel there; a cancelled navigation loads nothing and
//   the current page stays shown. (mono then reports WebBrowser.Document as null until the next load.)
// - A clicked link is a navigation request for the link's address resolved against the page's own
//   location, so it goes through Navigating like any other. A file location is reported as a local path
//   (as IE reports file navigations), so that "sample#demo.arw" arrives as a Url whose LocalPath is
//   ".../sample#demo.arw"; when no such file exists, the part after '#' is taken as a fragment.
// - The document gives Title, Url, Body (InnerHtml, OuterHtml, InnerText and a ScrollRectangle the size
//   of the shown content) and DocumentElement; there is a simple back/forward history.
// Members the WinForms WebBrowser and its users do not need throw NotSupportedException; the input events
// (KeyDown, MouseClick, ...) can be subscribed to but are never raised.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;
using Exception = System.Exception;

namespace Mono.WebKit {
	public class WebBrowser : IWebBrowser, INavigation {
		internal static Exception NS() => new NotSupportedException("Not supported by the mono-webkit stand-in engine.");
		const int Pad = 8, WrapWidth = 560;

		Control host;                 // the System.Windows.Forms.WebBrowser control
		Panel view;                   // holds the labels of the shown page
		Document document;
		readonly List<string> history = new List<string>();
		int historyIndex = -1, generation;
		bool navigatingCancelled;
		internal Size ContentSize;    // extent of the shown page, margins included

		public WebBrowser() { document = new Document(this, "about:blank", null, ""); }

		internal Size ViewSize => view == null ? Size.Empty : view.ClientSize;
		internal Point ScrollOffset => view == null ? Point.Empty : new Point(-view.AutoScrollPosition.X, -view.AutoScrollPosition.Y);

		#region IWebBrowser
		public bool Load(IntPtr handle, int width, int height) {
			host = Control.FromHandle(handle);
			if (host == null) return false;
			view = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.Window };
			host.Controls.Add(view);
			// mono's WebBrowser.DocumentTitle reads an HtmlDocument made only by its Document getter; this
			// handler, subscribed before any of the program's, makes it so DocumentTitle works in theirs.
			if (host is System.Windows.Forms.WebBrowser wb) wb.DocumentCompleted += (s, e) => { var made = wb.Document; };
			return true;
		}
		public void Shutdown() { generation++; }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }
		public void Activate() { }
		public void Deactivate() { }
		public void Resize(int width, int height) { }   // the panel is docked in the control
		public void Render(byte[] data) => Render(Encoding.UTF8.GetString(data));
		public void Render(string html) => Render(html, "about:blank", "text/html");
		public void Render(string html, string uri, string contentType) {
			string loc = string.IsNullOrEmpty(uri) ? "about:blank" : uri;
			Post(() => Start(loc, -1, html ?? ""));
		}
		public void ExecuteScript(string script) => throw NS();

		public bool Initialized => host != null;
		public IWindow Window => throw NS();
		public IDocument Document => document;
		public bool Offline { get; set; }
		public INavigation Navigation => this;

		public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
		public event EventHandler Focus;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event AlertEventHandler Alert;
		public event LoadStartedEventHandler LoadStarted;
		public event LoadCommitedEventHandler LoadCommited;
		public event Mono.WebBrowser.ProgressChangedEventHandler ProgressChanged;
		public event LoadFinishedEventHandler LoadFinished;
		public event StatusChangedEventHandler StatusChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event ContextMenuEventHandler ContextMenuShown;
		public event NavigationRequestedEventHandler NavigationRequested;
		#endregion

		#region INavigation
		public bool CanGoBack => historyIndex > 0;
		public bool CanGoForward => historyIndex < history.Count - 1;
		public int HistoryCount => history.Count;
		public bool Back() => GoInHistory(historyIndex - 1);
		public bool Forward() => GoInHistory(historyIndex + 1);
		public void Home() => Go("about:blank");
		public void Reload() => GoInHistory(historyIndex);
		public void Reload(ReloadOption option) => GoInHistory(historyIndex);
		public void Stop() { generation++; }
		public void Go(int index) => throw NS();
		public void Go(int index, bool relative) => throw NS();
		public void Go(string url, LoadFlags flags) => Go(url);
		public void Go(string url) {
			string loc = Resolve(url);
			Post(() => Start(loc, -1));
		}
		#endregion

		bool GoInHistory(int index) {
			if (index < 0 || index >= history.Count) return false;
			Post(() => Start(history[index], index));
			return true;
		}

		// Runs the request later on the UI thread, unless a newer request or Stop comes first.
		void Post(Action request) {
			int g = ++generation;
			Action run = () => { if (g == generation && !host.IsDisposed) request(); };
			if (host != null && host.IsHandleCreated) host.BeginInvoke(run); else if (host != null) run();
		}

		// An address as a location: an absolute URL, or a local path for files; relative addresses are
		// resolved against the shown page's location (or the current directory).
		string Resolve(string url) {
			if (string.IsNullOrWhiteSpace(url)) return "about:blank";
			if (url.StartsWith("/")) return url;
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u))
				u = new Uri(document.BaseUri ?? new Uri(Directory.GetCurrentDirectory() + "/"), url);
			return u.IsFile ? u.LocalPath + Uri.UnescapeDataString(u.Fragment) : u.AbsoluteUri;
		}

		// index: the history entry being revisited, or -1 for a new one; html: content given by Render
		// (then nothing is read and the history is left alone).
		void Start(string loc, int index, string html = null) {
			if (host is System.Windows.Forms.WebBrowser wb) { wb.Navigating -= LastOnNavigating; wb.Navigating += LastOnNavigating; }
			navigatingCancelled = false;
			var started = new LoadStartedEventArgs(loc, "");
			LoadStarted?.Invoke(this, started);
			if (started.Cancel || navigatingCancelled) return;
			if (html == null && index < 0) {
				history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
				history.Add(loc);
				index = history.Count - 1;
			}
			if (html == null) historyIndex = index;
			Show(html == null ? Fetch(loc) : new Document(this, loc, null, html));
			LoadCommited?.Invoke(this, new LoadCommitedEventArgs(loc));
			LoadFinished?.Invoke(this, new LoadFinishedEventArgs(loc));
		}

		void LastOnNavigating(object sender, WebBrowserNavigatingEventArgs e) { navigatingCancelled = e.Cancel; }

		Document Fetch(string loc) {
			Uri u = new Uri(loc);
			if (u.Scheme == "about") return new Document(this, u.AbsoluteUri, null, "");
			try {
				if (!u.IsFile) throw new NotSupportedException("this stand-in browser opens local files only");
				string path = u.LocalPath;
				if (!File.Exists(path) && path.Contains("#")) path = path.Substring(0, path.IndexOf('#'));
				Uri file = new Uri(path);
				return new Document(this, file.AbsoluteUri, file, File.ReadAllText(path));
			} catch (Exception ex) {
				return new Document(this, u.AbsoluteUri, u, "<html><head><title>Cannot open page</title></head><body>"
					+ WebUtility.HtmlEncode(loc) + "<br>" + WebUtility.HtmlEncode(ex.Message) + "</body></html>");
			}
		}

		void Show(Document doc) {
			document = doc;
			view.SuspendLayout();
			foreach (Control c in view.Controls.Cast<Control>().ToArray()) c.Dispose();
			view.AutoScrollPosition = Point.Empty;
			int wrap = Math.Max(view.ClientSize.Width - 2 * Pad, WrapWidth), y = Pad, right = Pad;
			if (doc.Title.Length > 0)
				y = Place(new Label { UseMnemonic = false, Text = doc.Title, Font = new Font(view.Font.FontFamily, view.Font.Size * 1.4f, FontStyle.Bold) }, y, wrap, ref right) + Pad;
			foreach (var item in doc.Items) {
				Label label = item.Href == null ? new Label() : new LinkLabel();
				label.UseMnemonic = false;
				label.Text = item.Text;
				if (label is LinkLabel link) {
					link.Links[0].LinkData = item.Href;
					link.LinkClicked += (s, e) => Go((string)e.Link.LinkData);
				}
				y = Place(label, y, wrap, ref right) + 4;
			}
			ContentSize = new Size(right + Pad, (doc.Items.Count > 0 ? y - 4 : y) + Pad);
			view.ResumeLayout();
		}

		int Place(Label label, int y, int wrap, ref int right) {
			Size text = TextRenderer.MeasureText(label.Text, label.Font, new Size(wrap - 6, int.MaxValue), TextFormatFlags.WordBreak);
			label.AutoSize = false;
			label.Bounds = new Rectangle(Pad, y, text.Width + 6, text.Height + 2);
			view.Controls.Add(label);
			right = Math.Max(right, label.Right);
			return label.Bottom;
		}
	}
}
