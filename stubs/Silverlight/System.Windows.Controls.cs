// Stand-in for Silverlight's controls and SDK controls: their state and events, no layout or drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
	public enum Orientation { Vertical, Horizontal }

	public class Control : FrameworkElement { }

	public class ContentControl : Control
	{
		private object content;
		public object Content
		{
			get { return content; }
			set { content = value; if (value is FrameworkElement element) element.Parent = this; }
		}
	}

	public class UserControl : Control
	{
		private UIElement content;
		public UIElement Content
		{
			get { return content; }
			set { content = value; if (value is FrameworkElement element) element.Parent = this; }
		}
	}

	public class ButtonBase : ContentControl
	{
		public event RoutedEventHandler Click;
	}
	public class Button : ButtonBase { }
	public class CheckBox : ButtonBase { }
	public class Label : ContentControl { }
	public class GridSplitter : Control { }

	public class ChildWindow : ContentControl
	{
		private bool? dialogResult;
		public event EventHandler Closed;
		public string Title { get; set; }
		// setting the result closes the window
		public bool? DialogResult
		{
			get { return dialogResult; }
			set { dialogResult = value; Close(); }
		}
		/// <summary>
		/// No modal overlay opens in this stub; the real window covers the page until closed.
		/// </summary>
		public void Show()
		{
			Visibility = Visibility.Visible;
			Console.WriteLine("Shown: " + Title);
		}
		/// <summary>
		/// Close raises only Closed and leaves Visibility as it was; the real window first raises
		/// Closing, which a handler can cancel, and then hides.
		/// </summary>
		public void Close()
		{
			Console.WriteLine("Closed: " + Title);
			Closed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class Panel : FrameworkElement
	{
		public Panel() { Children = new UIElementCollection(this); }
		public UIElementCollection Children { get; private set; }
	}
	public class Canvas : Panel { }
	public class StackPanel : Panel
	{
		public Orientation Orientation { get; set; }
	}

	public class RowDefinition
	{
		public GridLength Height { get; set; }
	}
	public class ColumnDefinition
	{
		public GridLength Width { get; set; }
	}

	public class Grid : Panel
	{
		public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
		public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
		// attached layout values are accepted: there is no layout to use them
		public static void SetRow(UIElement element, int value) { }
		public static void SetColumn(UIElement element, int value) { }
		public static void SetRowSpan(UIElement element, int value) { }
	}

	public class Border : FrameworkElement
	{
		private UIElement child;
		public UIElement Child
		{
			get { return child; }
			set { child = value; if (value is FrameworkElement element) element.Parent = this; }
		}
	}

	public class ItemsControl : Control
	{
		public IEnumerable ItemsSource { get; set; }
	}
	public class DataGrid : ItemsControl { }

	public class SelectionChangedEventArgs : RoutedEventArgs { }
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	public class Selector : ItemsControl
	{
		private int selectedIndex = -1;
		public event SelectionChangedEventHandler SelectionChanged;
		public int SelectedIndex
		{
			get { return selectedIndex; }
			// SelectionChanged fires on every set, even of the same index, and its args list no
			// added or removed items; Silverlight raises it only when the selection changes and
			// lists both.
			set { selectedIndex = value; SelectionChanged?.Invoke(this, new SelectionChangedEventArgs()); }
		}
		public object SelectedItem
		{
			get { return ItemsSource?.Cast<object>().ElementAtOrDefault(selectedIndex); }
		}
	}
	public class ListBox : Selector { }
	public class ComboBox : Selector { }

	public class TextBox : Control
	{
		public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");
		private string text = "";
		public string Text
		{
			get { return text; }
			set { text = value ?? ""; SelectionStart = text.Length; SelectionLength = 0; }
		}
		public int SelectionStart { get; set; }
		public int SelectionLength { get; set; }
		// typing replaces the selection and leaves the caret after what was typed
		public string SelectedText
		{
			get { return text.Substring(SelectionStart, SelectionLength); }
			set { int caret = SelectionStart + value.Length; Text = text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, value); SelectionStart = caret; }
		}
		public void SelectAll()
		{
			SelectionStart = 0;
			SelectionLength = text.Length;
		}
	}
}
