// Stand-in for Silverlight's XAML reader: builds a page's embedded XAML into objects, wires its events and bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
	internal static class XamlLoader
	{
		private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

		// resourceLocator: "/Assembly;component/Page.xaml"
		public static void Load(object component, Uri resourceLocator)
		{
			string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
			using (var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
			{
				Fill(component, XElement.Load(stream), component);
			}
		}

		private static Type Resolve(XName name)
		{
			string ns = name.NamespaceName;
			if (ns.StartsWith("clr-namespace:"))
			{
				string[] parts = ns.Substring(14).Split(";assembly=");
				return Assembly.Load(parts[1]).GetType(parts[0] + "." + name.LocalName, true);
			}
			Assembly silverlight = typeof(UIElement).Assembly;
			return silverlight.GetType("System.Windows.Controls." + name.LocalName) ?? silverlight.GetType("System.Windows." + name.LocalName, true);
		}

		private static object Create(XElement element, object page)
		{
			return Fill(Activator.CreateInstance(Resolve(element.Name)), element, page);
		}

		// a named element is put in the page's generated field of that name
		private static object Fill(object target, XElement element, object page)
		{
			Type type = target.GetType();
			foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
			{
				string name = attribute.Name.LocalName, value = attribute.Value;
				EventInfo handler = type.GetEvent(name);
				if (attribute.Name == x + "Name")
				{
					page.GetType().GetField(value, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, target);
					((FrameworkElement)target).Name = value;
				}
				else if (attribute.Name.Namespace == x) { }
				else if (name.Contains('.'))
				{
					MethodInfo setter = Resolve(name.Split('.')[0]).GetMethod("Set" + name.Split('.')[1]);
					setter.Invoke(null, new[] { target, Convert(value, setter.GetParameters()[1].ParameterType) });
				}
				else if (handler != null)
				{
					handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, page, value));
				}
				else
				{
					PropertyInfo property = type.GetProperty(name) ?? throw new MissingMemberException(type.Name, name);
					// Only text starting with "{Binding " is bound, and only the part up to the
					// first comma or brace is kept as the path, so Mode, Converter and other
					// settings are dropped, unlike Silverlight, which honours them. A bare
					// {Binding} or any other markup extension reaches the property as literal
					// text.
					if (value.StartsWith("{Binding "))
					{
						((FrameworkElement)target).bindings[name] = new BindingExpression((FrameworkElement)target, property, value.Substring(9).Split(',', '}')[0].Trim());
					}
					else
					{
						property.SetValue(target, Convert(value, property.PropertyType));
					}
				}
			}
			foreach (XElement child in element.Elements())
			{
				if (child.Name.LocalName.Contains('.'))
				{
					var collection = (IList)type.GetProperty(child.Name.LocalName.Split('.')[1]).GetValue(target);
					foreach (XElement item in child.Elements()) collection.Add(Create(item, page));
				}
				else if (type.GetProperty("Children")?.GetValue(target) is IList children)
				{
					children.Add(Create(child, page));
				}
				else
				{
					(type.GetProperty("Child") ?? type.GetProperty("Content")).SetValue(target, Create(child, page));
				}
			}
			return target;
		}

		private static object Convert(string value, Type type)
		{
			if (type == typeof(string) || type == typeof(object)) return value;
			if (type.IsEnum) return Enum.Parse(type, value);
			if (typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			return Activator.CreateInstance(type, value);
		}
	}
}

namespace System.Windows.Data
{
	// A {Binding path} of an element's property to its data context: refreshed on PropertyChanged, written back by UpdateSource.
	public class BindingExpression
	{
		private static readonly List<BindingExpression> all = new List<BindingExpression>();
		private readonly FrameworkElement target;
		private readonly PropertyInfo property;
		private readonly string path;
		private object source;

		internal BindingExpression(FrameworkElement target, PropertyInfo property, string path)
		{
			this.target = target;
			this.property = property;
			this.path = path;
			all.Add(this);
			Refresh();
		}

		internal static void RefreshAll()
		{
			foreach (BindingExpression binding in all) binding.Refresh();
		}

		private void Refresh()
		{
			object dataContext = target.DataContext;
			if (dataContext == source) return;
			if (source is ComponentModel.INotifyPropertyChanged oldSource) oldSource.PropertyChanged -= OnSourceChanged;
			source = dataContext;
			if (source is ComponentModel.INotifyPropertyChanged newSource) newSource.PropertyChanged += OnSourceChanged;
			OnSourceChanged(source, new ComponentModel.PropertyChangedEventArgs(path));
		}

		private void OnSourceChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
		{
			if (source == null || e.PropertyName != path) return;
			// The path is read as a single property name of the data context, unlike Silverlight,
			// which follows dotted paths through nested properties.
			object value = source.GetType().GetProperty(path).GetValue(source);
			property.SetValue(target, property.PropertyType == typeof(string) ? value?.ToString() : value);
		}

		public void UpdateSource()
		{
			source.GetType().GetProperty(path).SetValue(source, property.GetValue(target));
		}
	}
}
