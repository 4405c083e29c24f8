// Stand-in for the Unity engine's Resources and its prefab assets. A prefab is a plain text file
// Resources/NAME.txt next to the built assemblies; Resources.Load("NAME") builds it once, outside every scene,
// and returns the same object on each call. The host builds scene contents from the same format (Prefab.Build).
//
// Format, one item a line, nesting by indentation (tabs or spaces), '#' starts a comment line:
//   GameObject NAME [tag=TAG] [inactive]   an object; NAME may be "quoted"; a deeper GameObject is its child
//   TypeName                               a component added to the object one level up
//   member = value                         a field or property of the component one level up
// Values are read by the member's type: numbers, true/false, "text", (x, y[, z]) for vectors and colours and
// Euler angles for a Quaternion, [a, b, ...] for lists and arrays, enum names, implicit conversions (the
// Obscured types). @NAME is the GameObject of that name in the same file, @NAME:Type its component, and on a
// Button's onClick @NAME:Type.method wires a click to that method. A plain name for a GameObject field is the
// prefab of that name. For another asset (AudioClip) it is the asset's name, optionally followed by its length
// in seconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
		/// <summary> Where prefab files are read: Resources/ beside the built assemblies. </summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out GameObject loaded)) return loaded;
			string file = Path.Combine(folder, path + ".txt");
			if (!File.Exists(file)) return null;
			Engine.building_asset++;
			try { loaded = Prefab.Build(File.ReadAllText(file))[0]; }
			finally { Engine.building_asset--; }
			cache[path] = loaded;
			return loaded;
		}
		public static T Load<T>(string path) where T : Object
		{
			Object loaded = Load(path);
			if (loaded is T typed) return typed;
			return loaded == null ? null : ((GameObject)loaded).GetComponent<T>();
		}
	}

	public static class Prefab
	{
		static Dictionary<string, Type> types;

		/// <summary> Builds the objects the text describes and returns its root objects. In a scene, their
		/// Awake and OnEnable come after every object and value is in place. </summary>
		public static List<GameObject> Build(string text)
		{
			List<GameObject> roots = new List<GameObject>();
			List<GameObject> all = new List<GameObject>();
			List<(Component, string, string)> values = new List<(Component, string, string)>();
			Stack<(int, GameObject)> open = new Stack<(int, GameObject)>();
			Component component = null;
			Engine.suspend();
			try
			{
				foreach (string raw in text.Replace("\r", "").Split('\n'))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					int depth = raw.Length - raw.TrimStart().Length;
					if (line.StartsWith("GameObject "))
					{
						while (open.Count > 0 && open.Peek().Item1 >= depth) open.Pop();
						GameObject made = makeObject(line.Substring(11).Trim());
						if (open.Count > 0) made.transform.SetParent(open.Peek().Item2.transform, false);
						else roots.Add(made);
						all.Add(made);
						open.Push((depth, made));
					}
					else if (line.Contains("="))
					{
						int split = line.IndexOf('=');
						values.Add((component, line.Substring(0, split).Trim(), line.Substring(split + 1).Trim()));
					}
					else
					{
						while (open.Peek().Item1 >= depth) open.Pop();
						GameObject owner = open.Peek().Item2;
						Type type = findType(line);
						component = type == typeof(Transform) ? owner.transform : owner.AddComponent(type);
					}
				}
				foreach ((Component target, string member, string value) in values) assign(target, member, value, all);
			}
			finally { Engine.resume(); }
			return roots;
		}

		static GameObject makeObject(string header)
		{
			string name;
			string rest;
			if (header.StartsWith("\""))
			{
				int end = header.IndexOf('"', 1);
				name = header.Substring(1, end - 1);
				rest = header.Substring(end + 1);
			}
			else
			{
				int space = header.IndexOf(' ');
				name = space < 0 ? header : header.Substring(0, space);
				rest = space < 0 ? "" : header.Substring(space);
			}
			GameObject made = new GameObject(name);
			foreach (string option in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				if (option == "inactive") made.active_self = false;
				else if (option.StartsWith("tag=")) made.tag = option.Substring(4);
			}
			return made;
		}

		static Type findType(string name)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] found;
					try { found = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { found = e.Types; }
					foreach (Type t in found)
						if (t != null && typeof(Component).IsAssignableFrom(t) && !types.ContainsKey(t.Name)) types[t.Name] = t;
				}
			}
			if (!types.TryGetValue(name, out Type type)) throw new ArgumentException("Unknown component type " + name);
			return type;
		}

		static void assign(Component target, string member, string value, List<GameObject> all)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(member, flags);
				if (field != null)
				{
					if (field.GetValue(target) is Events.UnityEvent unity_event) wire(unity_event, value, all);
					else field.SetValue(target, convert(value, field.FieldType, all));
					return;
				}
				PropertyInfo property = t.GetProperty(member, flags);
				if (property != null && property.CanWrite)
				{
					property.SetValue(target, convert(value, property.PropertyType, all));
					return;
				}
			}
			throw new ArgumentException(target.GetType().Name + " has no member " + member);
		}

		static void wire(Events.UnityEvent unity_event, string value, List<GameObject> all)
		{
			int dot = value.LastIndexOf('.');
			unity_event.addPersistent((Object)reference(value.Substring(0, dot), typeof(Component), all), value.Substring(dot + 1));
		}

		static object reference(string value, Type type, List<GameObject> all)
		{
			string[] parts = value.Substring(1).Split(':');
			GameObject found = all.Find(g => g.name == parts[0]);
			if (found == null) throw new ArgumentException("No object named " + parts[0]);
			if (parts.Length > 1) return found.GetComponent(findType(parts[1]));
			return type == typeof(GameObject) ? (object)found : type == typeof(Transform) ? found.transform : found.GetComponent(type);
		}

		static object convert(string value, Type type, List<GameObject> all)
		{
			if (value == "null") return null;
			if (value.StartsWith("@")) return reference(value, type, all);
			if (type == typeof(string)) return value.Trim('"');
			if (type == typeof(bool)) return bool.Parse(value);
			if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color))
			{
				float[] n = Array.ConvertAll(split(value.Trim('(', ')')).ToArray(), s => float.Parse(s, CultureInfo.InvariantCulture));
				float z = n.Length > 2 ? n[2] : 0;
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Vector3)) return new Vector3(n[0], n[1], z);
				if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], z);
				return new Color(n[0], n[1], z, n.Length > 3 ? n[3] : 1);
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<string> items = split(value.Substring(1, value.Length - 2));
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (string item in items) list.Add(convert(item, element, all));
				if (!type.IsArray) return list;
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (type == typeof(GameObject)) return Resources.Load(value.Trim('"'));
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				string[] parts = value.Trim('"').Split(' ');
				asset.name = parts[0];
				if (asset is AudioClip clip && parts.Length > 1) clip.length = float.Parse(parts[1], CultureInfo.InvariantCulture);
				return asset;
			}
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
				if (m.Name == "op_Implicit" && m.ReturnType == type)
				{
					Type from = m.GetParameters()[0].ParameterType;
					if (from == typeof(string) || from == typeof(int) || from == typeof(float) || from == typeof(bool) || from == typeof(Vector2) || from == typeof(Vector3))
						return m.Invoke(null, new[] { convert(value, from, all) });
				}
			throw new ArgumentException("Cannot read '" + value + "' as " + type.Name);
		}

		static List<string> split(string list)
		{
			List<string> items = new List<string>();
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i < list.Length; i++)
			{
				char c = list[i];
				if (c == '"') quoted = !quoted;
				else if (!quoted && (c == '(' || c == '[')) depth++;
				else if (!quoted && (c == ')' || c == ']')) depth--;
				else if (!quoted && depth == 0 && c == ',') { items.Add(list.Substring(start, i - start).Trim()); start = i + 1; }
			}
			if (list.Trim().Length > 0) items.Add(list.Substring(start).Trim());
			return items;
		}
	}
}
