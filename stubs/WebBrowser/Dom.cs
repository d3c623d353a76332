// Document model of the mono-webkit stand-in engine (see WebBrowser.cs): a plain reading of an HTML page
// with regexes, not a DOM tree. It gives what System.Windows.Forms.HtmlDocument/HtmlElement read for
// DocumentTitle, Url, Document.Body.InnerHtml and Document.Body.ScrollRectangle (the size of the shown
// content), plus DocumentElement.OuterHTML (WebBrowser.DocumentText, get and set). The lines shown are the items: text
// (tags stripped, entities decoded, split at block tags) and links (<a href=...>text</a>), in page order.
// Everything else (tree walking, attributes, editing, DOM events) throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit {
	class Document : Node, IDocument {
		const RegexOptions O = RegexOptions.IgnoreCase | RegexOptions.Singleline;
		readonly string url;
		readonly Element root, body;
		internal readonly string Title;
		internal readonly Uri BaseUri;   // null for about:blank
		internal readonly List<(string Text, string Href)> Items = new List<(string Text, string Href)>();

		internal Document(WebBrowser browser, string url, Uri baseUri, string html) {
			this.url = url;
			BaseUri = baseUri;
			Match t = Regex.Match(html, @"<title[^>]*>(.*?)</title\s*>", O);
			Title = t.Success ? Clean(t.Groups[1].Value) : "";
			Match b = Regex.Match(html, @"<body[^>]*>(.*?)(</body\s*>|$)", O);
			string inner = b.Success ? b.Groups[1].Value : Regex.Replace(html, @"<!DOCTYPE[^>]*>|<head\b.*?</head\s*>|<title\b.*?</title\s*>|</?html[^>]*>", "", O);
			string shown = Regex.Replace(inner, @"<!--.*?-->|<(script|style)\b.*?</\1\s*>", "", O);
			int at = 0;
			foreach (Match a in Regex.Matches(shown, @"<a\s[^>]*?href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))[^>]*>(.*?)</a\s*>", O)) {
				AddText(shown.Substring(at, a.Index - at));
				string href = WebUtility.HtmlDecode(a.Groups[1].Value + a.Groups[2].Value + a.Groups[3].Value), text = Clean(a.Groups[4].Value);
				Items.Add((text.Length > 0 ? text : href, href));
				at = a.Index + a.Length;
			}
			AddText(shown.Substring(at));
			// InnerText is the whole shown text with every run of whitespace, line breaks
			// included, turned into one space. A browser's innerText keeps a line break at each
			// block element.
			string innerText = Clean(shown);
			body = new Element(browser, "BODY", inner, b.Success ? b.Value : "<body>" + inner + "</body>", innerText);
			// The root's InnerHTML is the raw source between the html tags, or the whole page when
			// it has none. The body's OuterHTML is made up from the inner text when there is no
			// body tag. A browser gives a serialization of its parsed tree instead, which always
			// holds head and body tags.
			root = new Element(browser, "HTML", Regex.Replace(html, @"^.*?<html[^>]*>|</html\s*>.*$", "", O), html, innerText);
		}

		void AddText(string html) {
			foreach (string line in Regex.Replace(html, @"<(br|/?(p|div|h[1-6]|li|tr|table|ul|ol|dl|dt|dd|hr|pre|center|blockquote))\b[^>]*>", "\n", O).Split('\n')) {
				string s = Clean(line);
				if (s.Length > 0) Items.Add((s, null));
			}
		}

		static string Clean(string html) => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", "")), @"\s+", " ").Trim();

		public string Url => url;
		string IDocument.Title { get => Title; set => throw WebBrowser.NS(); }
		public IElement Body => body;
		public IElement DocumentElement => root;

		IElement IDocument.Active => throw WebBrowser.NS();
		IElementCollection IDocument.Anchors => throw WebBrowser.NS();
		IElementCollection IDocument.Applets => throw WebBrowser.NS();
		IElementCollection IDocument.Forms => throw WebBrowser.NS();
		IElementCollection IDocument.Images => throw WebBrowser.NS();
		IElementCollection IDocument.Links => throw WebBrowser.NS();
		string IDocument.ActiveLinkColor { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.LinkColor { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.VisitedLinkColor { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.Background { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.BackColor { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.ForeColor { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.Charset { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		string IDocument.Cookie { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		IDocumentType IDocument.DocType => throw WebBrowser.NS();
		string IDocument.Domain => throw WebBrowser.NS();
		IDOMImplementation IDocument.Implementation => throw WebBrowser.NS();
		IStylesheetList IDocument.Stylesheets => throw WebBrowser.NS();
		IWindow IDocument.Window => throw WebBrowser.NS();
		event EventHandler IDocument.LoadStopped { add => throw WebBrowser.NS(); remove { } }
		IAttribute IDocument.CreateAttribute(string name) => throw WebBrowser.NS();
		IElement IDocument.CreateElement(string tagName) => throw WebBrowser.NS();
		IElement IDocument.GetElementById(string id) => throw WebBrowser.NS();
		IElement IDocument.GetElement(int x, int y) => throw WebBrowser.NS();
		IElementCollection IDocument.GetElementsByTagName(string id) => throw WebBrowser.NS();
		void IDocument.Write(string text) => throw WebBrowser.NS();
		string IDocument.InvokeScript(string script) => throw WebBrowser.NS();
	}

	class Element : Node, IElement {
		readonly WebBrowser browser;
		readonly string tag, inner, outer, text;

		internal Element(WebBrowser browser, string tag, string inner, string outer, string text) {
			this.browser = browser; this.tag = tag; this.inner = inner; this.outer = outer; this.text = text;
		}

		public string TagName => tag;
		public string InnerHTML { get => inner; set => throw WebBrowser.NS(); }
		// Setting the root's OuterHTML (WebBrowser.DocumentText) shows new content, as about:blank.
		public string OuterHTML { get => outer; set { if (tag == "HTML") browser.Render(value); else throw WebBrowser.NS(); } }
		public string InnerText { get => text; set => throw WebBrowser.NS(); }
		public string OuterText { get => text; set => throw WebBrowser.NS(); }
		// The page is one block: both elements span the shown content.
		public int ScrollWidth => browser.ContentSize.Width;
		public int ScrollHeight => browser.ContentSize.Height;
		public int ScrollLeft { get => browser.ScrollOffset.X; set => throw WebBrowser.NS(); }
		public int ScrollTop { get => browser.ScrollOffset.Y; set => throw WebBrowser.NS(); }
		public int ClientWidth => browser.ViewSize.Width;
		public int ClientHeight => browser.ViewSize.Height;

		IElementCollection IElement.All => throw WebBrowser.NS();
		IElementCollection IElement.Children => throw WebBrowser.NS();
		int IElement.OffsetHeight => throw WebBrowser.NS();
		int IElement.OffsetWidth => throw WebBrowser.NS();
		int IElement.OffsetLeft => throw WebBrowser.NS();
		int IElement.OffsetTop => throw WebBrowser.NS();
		IElement IElement.OffsetParent => throw WebBrowser.NS();
		string IElement.Style { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		int IElement.TabIndex { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		bool IElement.Disabled { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		Stream IElement.ContentStream => throw WebBrowser.NS();
		IElement IElement.AppendChild(IElement child) => throw WebBrowser.NS();
		void IElement.Blur() => throw WebBrowser.NS();
		void IElement.Focus() => throw WebBrowser.NS();
		bool IElement.HasAttribute(string name) => throw WebBrowser.NS();
		string IElement.GetAttribute(string name) => throw WebBrowser.NS();
		IElementCollection IElement.GetElementsByTagName(string id) => throw WebBrowser.NS();
		void IElement.ScrollIntoView(bool alignWithTop) => throw WebBrowser.NS();
		void IElement.SetAttribute(string name, string value) => throw WebBrowser.NS();
	}

	// The INode members, none of them supported (Equals and GetHashCode are object's).
	abstract class Node : INode {
		IAttributeCollection INode.Attributes => throw WebBrowser.NS();
		INodeList INode.ChildNodes => throw WebBrowser.NS();
		INode INode.FirstChild => throw WebBrowser.NS();
		INode INode.LastChild => throw WebBrowser.NS();
		INode INode.Next => throw WebBrowser.NS();
		INode INode.Previous => throw WebBrowser.NS();
		INode INode.Parent => throw WebBrowser.NS();
		IDocument INode.Owner => throw WebBrowser.NS();
		string INode.LocalName => throw WebBrowser.NS();
		NodeType INode.Type => throw WebBrowser.NS();
		string INode.Value { get => throw WebBrowser.NS(); set => throw WebBrowser.NS(); }
		IntPtr INode.AccessibleObject => throw WebBrowser.NS();
		INode INode.InsertBefore(INode newChild, INode refChild) => throw WebBrowser.NS();
		INode INode.ReplaceChild(INode newChild, INode oldChild) => throw WebBrowser.NS();
		INode INode.RemoveChild(INode child) => throw WebBrowser.NS();
		INode INode.AppendChild(INode child) => throw WebBrowser.NS();
		void INode.FireEvent(string eventName) => throw WebBrowser.NS();
		void INode.AttachEventHandler(string eventName, EventHandler handler) => throw WebBrowser.NS();
		void INode.DetachEventHandler(string eventName, EventHandler handler) => throw WebBrowser.NS();
		void INode.AttachEventHandler(string eventName, Delegate handler) => throw WebBrowser.NS();
		void INode.DetachEventHandler(string eventName, Delegate handler) => throw WebBrowser.NS();
		event NodeEventHandler INode.Click { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.DoubleClick { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.KeyDown { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.KeyPress { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.KeyUp { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.MouseDown { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.MouseEnter { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.MouseLeave { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.MouseMove { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.MouseOver { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.MouseUp { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.OnFocus { add => throw WebBrowser.NS(); remove { } }
		event NodeEventHandler INode.OnBlur { add => throw WebBrowser.NS(); remove { } }
	}
}
