// Stand-in for the Silverlight runtime's core types: elements, the application, message box, input and browser; its "screen" is standard output.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows
{
	public enum Visibility { Visible, Collapsed }
	public enum HorizontalAlignment { Left, Center, Right, Stretch }
	public enum VerticalAlignment { Top, Center, Bottom, Stretch }
	public enum MessageBoxButton { OK, OKCancel }

	public struct Point
	{
		public Point(double x, double y) : this() { X = x; Y = y; }
		public double X { get; set; }
		public double Y { get; set; }
	}

	public struct GridLength
	{
		public GridLength(double value) : this() { Value = value; }
		// XAML form: a number of pixels, "Auto" or "*" (one share)
		public GridLength(string value) : this(double.TryParse(value.TrimEnd('*'), out double pixels) ? pixels : 1) { }
		public double Value { get; private set; }
		public override string ToString() { return Value.ToString(Globalization.CultureInfo.InvariantCulture); }
	}

	public class RoutedEventArgs : EventArgs { }
	public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
	public class StartupEventArgs : EventArgs { }
	public delegate void StartupEventHandler(object sender, StartupEventArgs e);

	public class DependencyProperty
	{
		internal readonly string name;
		internal DependencyProperty(string name) { this.name = name; }
	}

	public class UIElement
	{
		public Visibility Visibility { get; set; }
		public event KeyEventHandler KeyUp;
		public event RoutedEventHandler GotFocus;
		public event MouseEventHandler MouseEnter;
		public event MouseEventHandler MouseLeave;
		public event MouseButtonEventHandler MouseLeftButtonUp;
	}

	public class FrameworkElement : UIElement
	{
		private object dataContext;
		private FrameworkElement parent;
		internal readonly Dictionary<string, BindingExpression> bindings = new Dictionary<string, BindingExpression>();
		public event RoutedEventHandler Loaded;
		public string Name { get; set; }
		public object Tag { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		// inherited from the parent unless set here
		public object DataContext
		{
			get { return dataContext ?? parent?.DataContext; }
			set { dataContext = value; BindingExpression.RefreshAll(); }
		}
		public FrameworkElement Parent
		{
			get { return parent; }
			internal set { parent = value; BindingExpression.RefreshAll(); }
		}
		public BindingExpression GetBindingExpression(DependencyProperty property)
		{
			return bindings.TryGetValue(property.name, out BindingExpression binding) ? binding : null;
		}
	}

	// A child collection that makes its owner the parent of each element added.
	public class UIElementCollection : Collection<UIElement>
	{
		private readonly FrameworkElement owner;
		public UIElementCollection(FrameworkElement owner) { this.owner = owner; }
		/// <summary>
		/// Adding an element that already has a parent just re-points its Parent here; Silverlight
		/// throws when an element is already another element's child.
		/// </summary>
		protected override void InsertItem(int index, UIElement item)
		{
			base.InsertItem(index, item);
			if (item is FrameworkElement element) element.Parent = owner;
		}
	}

	public class ResourceDictionary : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object value) ? value : null; }
			set { base[key] = value; }
		}
	}

	public class Content
	{
		private bool isFullScreen;
		public bool IsFullScreen
		{
			get { return isFullScreen; }
			// Any set takes effect and is printed; the plug-in lets full-screen mode be entered
			// only from a handler of user input.
			set { isFullScreen = value; Console.WriteLine("Full screen: " + value); }
		}
	}

	public class SilverlightHost
	{
		public Content Content { get; } = new Content();
	}

	public class Application
	{
		public Application() { Current = this; }
		public static Application Current { get; private set; }
		public ResourceDictionary Resources { get; } = new ResourceDictionary();
		public SilverlightHost Host { get; } = new SilverlightHost();
		public UIElement RootVisual { get; set; }
		public event StartupEventHandler Startup;
		public static void LoadComponent(object component, Uri resourceLocator) { XamlLoader.Load(component, resourceLocator); }
	}

	public static class MessageBox
	{
		/// <summary>
		/// Both overloads print and return nothing in this stub; the real MessageBox blocks until
		/// closed and returns the button chosen as a MessageBoxResult.
		/// </summary>
		public static void Show(string messageBoxText) { Console.WriteLine("MessageBox: " + messageBoxText); }
		public static void Show(string messageBoxText, string caption, MessageBoxButton button) { Console.WriteLine("MessageBox [" + caption + "]: " + messageBoxText); }
	}
}

namespace System.Windows.Input
{
	public enum Key { None, Enter, Space, D0, D1, D2, D3, D4, D5, D6, D7, D8, D9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Unknown }

	public class KeyEventArgs : RoutedEventArgs
	{
		public KeyEventArgs(Key key) { Key = key; }
		public Key Key { get; private set; }
		public bool Handled { get; set; }
	}
	public delegate void KeyEventHandler(object sender, KeyEventArgs e);
	public class MouseEventArgs : RoutedEventArgs { }
	public delegate void MouseEventHandler(object sender, MouseEventArgs e);
	public class MouseButtonEventArgs : MouseEventArgs
	{
		public bool Handled { get; set; }
	}
	public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Browser
{
	public class HtmlWindow
	{
		public void Navigate(Uri navigateToUri) { Navigate(navigateToUri, "_self"); }
		public void Navigate(Uri navigateToUri, string target)
		{
			// Navigation only prints the address, resolved against DocumentUri; the real window
			// loads it, leaving the page when the target is _self.
			Console.WriteLine("Navigate (" + target + "): " + new Uri(HtmlPage.Document.DocumentUri, navigateToUri));
		}
	}

	public class HtmlDocument
	{
		// the address of the page that hosts the plug-in, set by the host
		public Uri DocumentUri { get; set; }
	}

	public static class HtmlPage
	{
		public static HtmlWindow Window { get; } = new HtmlWindow();
		public static HtmlDocument Document { get; } = new HtmlDocument();
	}
}
