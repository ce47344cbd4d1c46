// Stand-in for the Silverlight browser plug-in: starts the application, shows its root visual and delivers typed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Maps.MapControl;

namespace Silverlight.Host
{
	public static class PluginHost
	{
		private const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static void Main(string[] args)
		{
			FrameworkElement root = Start(new PelvoZa.SilverlightOpenDistricts.App(), new Uri(args.Length > 0 ? args[0] : "http://localhost/OpenDistricts.html"));
			for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
			{
				try { Run(root, line); }
				catch (Exception ex) { Console.WriteLine("error: " + (ex.InnerException ?? ex).Message); }
			}
		}

		// as the plug-in does: the page's address, the application's start, then the root visual loaded
		public static FrameworkElement Start(Application app, Uri documentUri)
		{
			HtmlPage.Document.DocumentUri = documentUri;
			Raise(app, "Startup", new StartupEventArgs());
			Raise(app.RootVisual, "Loaded", new RoutedEventArgs());
			return (FrameworkElement)app.RootVisual;
		}

		public static void Run(FrameworkElement root, string command)
		{
			string[] words = command.Split(' ', 3);
			string rest = command.Substring(words[0].Length).Trim();
			double Number(int index) => double.Parse(rest.Split(' ')[index], CultureInfo.InvariantCulture);
			Map map = Tree(root, true).OfType<Map>().FirstOrDefault();
			switch (words[0])
			{
				case "click":
					// Only Click is raised, with no mouse button events before it, which the
					// plug-in raises for a real click.
					Raise(Find(root, rest), "Click", new RoutedEventArgs());
					break;
				case "type":
					var box = (TextBox)Find(root, words[1]);
					Raise(box, "GotFocus", new RoutedEventArgs());
					foreach (char c in words[2])
					{
						// Each character replaces the selection and then raises only KeyUp; the
						// plug-in also raises KeyDown and TextChanged for typed text.
						box.SelectedText = c.ToString();
						KeyUp(box, c == ' ' ? Key.Space : Enum.TryParse(char.IsDigit(c) ? "D" + c : char.ToUpperInvariant(c).ToString(), out Key key) ? key : Key.Unknown);
					}
					break;
				case "key":
					KeyUp(Find(root, words[1]), Enum.Parse<Key>(words[2]));
					break;
				case "mapclick":
				case "mapdoubleclick":
					Raise(map, words[0] == "mapclick" ? "MouseClick" : "MouseDoubleClick", new MapMouseEventArgs(new Point(Number(0), Number(1))));
					break;
				case "view":
					map.SetView(new Location(Number(0), Number(1)), Number(2));
					break;
				case "hover":
					// Only MouseEnter is raised on the element; the plug-in also raises MouseLeave
					// on the element the pointer left.
					Raise(Find(root, rest), "MouseEnter", new MouseEventArgs());
					break;
				case "select":
					((Selector)Find(root, words[1])).SelectedIndex = int.Parse(words[2]);
					break;
				case "show":
					Show(Value(root, rest));
					break;
				case "set":
					int dot = words[1].LastIndexOf('.');
					object owner = Value(root, words[1].Substring(0, dot));
					PropertyInfo property = owner.GetType().GetProperty(words[1].Substring(dot + 1));
					property.SetValue(owner, Convert.ChangeType(words[2], property.PropertyType, CultureInfo.InvariantCulture));
					break;
				default:
					Console.WriteLine("unknown command (README.md lists them): " + words[0]);
					break;
			}
		}

		// raises an element's event as the plug-in would deliver it
		private static void Raise(object target, string eventName, EventArgs args)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(eventName, AnyInstance | BindingFlags.DeclaredOnly);
				// Handlers are called through reflection, so an exception from one arrives wrapped
				// in TargetInvocationException, unlike an event raised by the plug-in; Main shows
				// the inner message.
				if (field != null)
				{
					((Delegate)field.GetValue(target))?.DynamicInvoke(target, args);
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, eventName);
		}

		// a key goes to the element, then up through its parents until one handles it
		private static void KeyUp(FrameworkElement element, Key key)
		{
			var args = new KeyEventArgs(key);
			for (FrameworkElement e = element; e != null && !args.Handled; e = e.Parent) Raise(e, "KeyUp", args);
		}

		private static IEnumerable<UIElement> Tree(UIElement element, bool visibleOnly)
		{
			if (visibleOnly && element.Visibility == Visibility.Collapsed) return new UIElement[0];
			return new[] { "Content", "Child", "Children" }
				.Select(name => element.GetType().GetProperty(name)?.GetValue(element))
				.SelectMany(value => (value as IEnumerable ?? new[] { value }).OfType<UIElement>())
				.SelectMany(child => Tree(child, visibleOnly)).Prepend(element);
		}

		// a visible element by its name or its text
		private static FrameworkElement Find(FrameworkElement root, string name)
		{
			return Tree(root, true).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name || (e as ContentControl)?.Content as string == name)
				?? throw new ArgumentException("no visible element " + name);
		}

		// PATH: an element's name or a member of the root, then members, e.g. viewModelBase.districtPlan.currentDistrict
		public static object Value(FrameworkElement root, string path)
		{
			string[] names = path.Split('.');
			object value = Tree(root, false).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == names[0]) ?? Member(root, names[0]);
			foreach (string name in names.Skip(1)) value = Member(value, name);
			return value;
		}

		private static object Member(object owner, string name)
		{
			MemberInfo member = owner.GetType().GetMember(name, AnyInstance).FirstOrDefault() ?? throw new MissingMemberException(owner.GetType().Name, name);
			return member is PropertyInfo property ? property.GetValue(owner) : ((FieldInfo)member).GetValue(owner);
		}

		private static void Show(object value)
		{
			Console.WriteLine(value is IEnumerable items && !(value is string) ? string.Concat(items.Cast<object>().Select(item => "  " + Describe(item) + "\n")).TrimEnd() : Describe(value));
		}

		// a value that has no text of its own is shown by its type and public properties
		private static string Describe(object value)
		{
			if (value == null) return "(none)";
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			if (text != value.GetType().ToString()) return text;
			return value.GetType().Name + ": " + string.Join(", ", value.GetType().GetProperties().Select(p => p.Name + "=" + Convert.ToString(p.GetValue(value), CultureInfo.InvariantCulture)));
		}
	}
}
