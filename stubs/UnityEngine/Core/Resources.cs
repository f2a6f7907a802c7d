// Stand-in for the Unity engine: UnityEngine.Resources. Assets are files under a "Resources" folder next to the
// running program (AppContext.BaseDirectory/Resources, or Resources.RootPath if the host sets it):
//  - <path>.json: an object of the asked type whose serialized fields are filled from the JSON. For a GameObject
//    (prefab) or a component, a template object holding the script named by the path's last segment (or the asked
//    component type). An untyped Load may name the asset's class with "$type" in the JSON (in a prefab: its script,
//    "GameObject" for none). In a prefab, a field of
//    a component type given as a JSON object is a child object holding that component, filled the same way, and
//    "$components": {"ClassName": {fields}, ...} puts other components on the same object, before its script; a
//    field set to null stays empty (no placeholder).
//    Such an object may name a concrete class with "$type" (for a field of an abstract type), and its own name
//    with "$name" and its tag with "$tag"; "$children": [{...}, ...] adds plain child objects described the same way; a GameObject field
//    given as an object is such a child; a field of an array or list of components (or GameObjects) given as an array of
//    objects gets one child each; {"$prefab": "<path>"} links another asset (Resources.Load of that path);
//    {"$ref": "../name/child"} links an object already made in the same prefab (a path of names from the object
//    holding the field, ".." for a parent), e.g. two fields naming one grid.
//  - <path>.txt/.csv/.bytes/.xml: a TextAsset.
//  - no file, but a "$default.json" in the path's folder: that JSON stands for every missing asset of the folder
//    (e.g. a folder of one kind of asset named by key, with {"$type": "ClassName"}).
//  - no file: a prefab path gives a blank placeholder template (the script named by the last segment; for an
//    interface name, the one class implementing it), whose empty serialized view fields get blank child objects;
//    other art (Sprite, Texture2D, AudioClip...) asked by type gives a blank object of that type; a TextAsset is null.
// Templates are not in the scene: Instantiate copies them into it, and only then do their scripts get messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();
		static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
			Converters = { new JsonStringEnumConverter() }
		};

		// Where the asset files are; set by a host or test to serve another folder.
		public static string RootPath { get; set; }

		static string Root
		{
			get { return RootPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		#region Load

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Normalize(path);
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path;
			Object asset;
			if (s_Loaded.TryGetValue(key, out asset) && asset != null)
				return asset;
			asset = LoadAsset(path, type);
			if (asset != null)
				s_Loaded[key] = asset;
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (string assetPath in AssetPathsIn(Normalize(path)))
			{
				T asset = Load(assetPath, typeof(T)) as T;
				if (asset != null)
					list.Add(asset);
			}
			return list.ToArray();
		}

		// Loaded at once; the request is done (a coroutine yielding it resumes next frame).
		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_Asset = Load(path, type);
			request.Complete();
			return request;
		}

		// The engine's built-in assets (default font, materials...): blank ones of the asked type.
		public static T GetBuiltinResource<T>(string path) where T : Object
		{
			return (T)Load("__builtin__/" + path, typeof(T));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in s_Loaded.Where(pair => ReferenceEquals(pair.Value, assetToUnload)).Select(pair => pair.Key).ToList())
				s_Loaded.Remove(key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void Clear()
		{
			s_Loaded.Clear();
		}

		#endregion

		#region Files

		static string Normalize(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim().Trim('/');
		}

		static string LastSegment(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		static string FindFile(string path, params string[] extensions)
		{
			foreach (string extension in extensions)
			{
				string file = Path.Combine(Root, path + extension);
				if (File.Exists(file))
					return file;
			}
			return null;
		}

		// The "$default.json" of the path's folder, if there is one.
		static string FolderDefault(string path)
		{
			int slash = path.LastIndexOf('/');
			string file = Path.Combine(Root, slash < 0 ? "" : path.Substring(0, slash), "$default.json");
			return File.Exists(file) ? file : null;
		}

		// Asset paths (no extension) of the files in a folder and its subfolders.
		static IEnumerable<string> AssetPathsIn(string folder)
		{
			string directory = Path.Combine(Root, folder);
			if (!Directory.Exists(directory))
				return new string[0];
			return Directory.GetFiles(directory, "*", SearchOption.AllDirectories)
				.Select(file => Path.GetRelativePath(Root, file).Replace('\\', '/'))
				.Select(file => file.Substring(0, file.Length - Path.GetExtension(file).Length))
				.Where(file => Path.GetFileName(file) != "$default")
				.Distinct()
				.OrderBy(p => p, StringComparer.Ordinal);
		}

		#endregion

		#region Assets

		static Object LoadAsset(string path, Type type)
		{
			string textFile = FindFile(path, s_TextExtensions);
			string json = FindFile(path, ".json") ?? (textFile == null ? FolderDefault(path) : null);
			string name = LastSegment(path);

			if (type == typeof(TextAsset) || (type == typeof(Object) && textFile != null && json == null))
			{
				string file = textFile ?? json;
				if (file == null)
					return null;
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			}

			JsonElement data = default(JsonElement);
			bool hasData = false;
			if (json != null)
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(json)))
					data = doc.RootElement.Clone();
				hasData = data.ValueKind == JsonValueKind.Object;
				JsonElement typeName;
				if (hasData && type == typeof(Object) && data.TryGetProperty("$type", out typeName))
				{
					Type named = FindType(typeName.GetString(), typeof(Object));
					if (named != null)
						type = named;
				}
			}

			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = LoadPrefab(path, name, typeof(Component).IsAssignableFrom(type) ? type : null, hasData, data);
				if (typeof(Component).IsAssignableFrom(type))
					return prefab.GetComponent(type);
				return prefab;
			}

			Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : NewAsset(type);
			asset.name = name;
			if (hasData)
				Fill(asset, asset.GetType(), data);
			return asset;
		}

		// A blank object of an asset type (its constructor without arguments if it has one).
		static Object NewAsset(Type type)
		{
			if (type.IsAbstract)
				return null;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Object)Activator.CreateInstance(type, true);
			Object asset = (Object)RuntimeHelpers.GetUninitializedObject(type);
			asset.NewInstanceId();
			return asset;
		}

		static GameObject LoadPrefab(string path, string name, Type componentType, bool hasData, JsonElement data)
		{
			string key = "prefab|" + path;
			Object cached;
			if (s_Loaded.TryGetValue(key, out cached) && cached != null)
			{
				GameObject go = (GameObject)cached;
				if (componentType == null || (object)go.GetComponent(componentType) != null)
					return go;
			}
			// A view fills its parent, like a stretched UI prefab.
			GameObject prefab = new GameObject(name, true);
			RectTransform rect = SceneGraph.MakeRectTransform(prefab);
			rect.m_AnchorMin = Vector2.zero;
			rect.m_AnchorMax = Vector2.one;
			rect.m_SizeDelta = Vector2.zero;
			// "$type" in a prefab's JSON names its script instead of the path ("GameObject": none).
			JsonElement named;
			Type scriptType = componentType ?? (hasData && data.TryGetProperty("$type", out named) ? FindType(named.GetString(), typeof(Component)) : FindType(name, typeof(Component)));
			if (hasData)
			{
				SetTag(prefab, data);
				AddComponents(prefab, data, 0);
				AddChildren(prefab, data, 0);
			}
			if (scriptType != null)
			{
				Component main = SceneGraph.AddComponent(prefab, scriptType);
				if ((object)main != null)
				{
					if (hasData)
						Fill(main, main.GetType(), data, prefab, 0);
					AddPlaceholders(main, prefab, 0, data);
				}
			}
			s_Loaded[key] = prefab;
			return prefab;
		}

		#endregion

		#region Types

		// A non-abstract class of that simple name deriving from baseType, across the loaded assemblies; for an
		// interface name, the class implementing it (the one named like it without the "I" if there are several).
		internal static Type FindType(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string key = baseType.FullName + "|" + name;
			lock (s_TypesByName)
			{
				Type found;
				if (s_TypesByName.TryGetValue(key, out found))
					return found;
				List<Type> all = AllTypes();
				found = all.Where(t => t.Name == name && !t.IsAbstract && !t.IsGenericTypeDefinition && baseType.IsAssignableFrom(t))
					.OrderBy(t => Cloner.IsEngineType(t) ? 1 : 0).FirstOrDefault();
				if (found == null)
				{
					Type contract = all.FirstOrDefault(t => t.IsInterface && t.Name == name);
					if (contract != null)
					{
						List<Type> implementations = all.Where(t => !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition
							&& contract.IsAssignableFrom(t) && baseType.IsAssignableFrom(t)).ToList();
						found = implementations.FirstOrDefault(t => t.Name == name.Substring(1)) ?? implementations.FirstOrDefault();
					}
				}
				s_TypesByName[key] = found;
				return found;
			}
		}

		static List<Type> AllTypes()
		{
			List<Type> list = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
					continue;
				try
				{
					list.AddRange(assembly.GetTypes());
				}
				catch (ReflectionTypeLoadException e)
				{
					list.AddRange(e.Types.Where(t => t != null));
				}
			}
			return list;
		}

		#endregion

		#region Placeholders

		// Empty serialized fields of a script get what the editor would have linked: a blank child object holding the
		// asked component (or the GameObject/Transform itself), empty arrays and lists, "" strings and fresh
		// [Serializable] values. Art (sprites, clips...) stays null, and so does a field the prefab's JSON sets to null.
		static void AddPlaceholders(Component script, GameObject owner, int depth, JsonElement data = default(JsonElement))
		{
			foreach (FieldInfo field in Cloner.SerializedFields(script.GetType()))
			{
				if (Cloner.IsEngineType(field.DeclaringType) || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
					continue;
				if (field.GetValue(script) != null || SetToNull(data, field.Name))
					continue;
				object value = Placeholder(field.FieldType, field.Name, owner, depth);
				if (value != null)
					field.SetValue(script, value);
			}
		}

		static bool SetToNull(JsonElement data, string name)
		{
			return data.ValueKind == JsonValueKind.Object && data.EnumerateObject()
				.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.Value.ValueKind == JsonValueKind.Null);
		}

		static object Placeholder(Type type, string name, GameObject owner, int depth)
		{
			if (type == typeof(string))
				return "";
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (type == typeof(GameObject))
				return NewChild(owner, name);
			if (typeof(Transform).IsAssignableFrom(type))
				return NewChild(owner, name).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || depth >= 3)
					return null;
				GameObject child = NewChild(owner, name);
				Component c = SceneGraph.AddComponent(child, type);
				if ((object)c != null && !Cloner.IsEngineType(type))
					AddPlaceholders(c, child, depth + 1);
				return c;
			}
			if (typeof(Object).IsAssignableFrom(type) || type.IsValueType || !Cloner.IsSerializableType(type))
				return null;
			return Cloner.NewPlain(type);
		}

		// The "$components" of a prefab object's JSON: each added (or found) on the object, filled from its own JSON.
		static void AddComponents(GameObject owner, JsonElement data, int depth)
		{
			JsonElement components;
			if (!data.TryGetProperty("$components", out components) || components.ValueKind != JsonValueKind.Object)
				return;
			foreach (JsonProperty property in components.EnumerateObject())
			{
				Type type = FindType(property.Name, typeof(Component));
				Component c = type == null ? null : owner.GetComponent(type);
				if ((object)c == null && type != null)
					c = SceneGraph.AddComponent(owner, type);
				if ((object)c == null)
				{
					Debug.LogWarning("Resources: no component class '" + property.Name + "'");
					continue;
				}
				FillComponent(c, owner, property.Value, depth);
			}
		}

		static void FillComponent(Component c, GameObject owner, JsonElement data, int depth)
		{
			if (data.ValueKind == JsonValueKind.Object)
				Fill(c, c.GetType(), data, owner, depth);
			if (!Cloner.IsEngineType(c.GetType()))
				AddPlaceholders(c, owner, depth, data);
		}

		// A component-typed field given as a JSON object: a child object holding the component, filled from it. What the
		// JSON describes starts afresh the depth to which placeholders are made, as the prefab's root does.
		static Component FilledChild(GameObject owner, string name, Type type, JsonElement data, int depth)
		{
			depth = 0;
			GameObject child = NewChild(owner, NameIn(data, name));
			SetTag(child, data);
			AddComponents(child, data, depth);
			AddChildren(child, data, depth);
			Component c = SceneGraph.AddComponent(child, type);
			if ((object)c != null)
				FillComponent(c, child, data, depth);
			return c;
		}

		// "$children" of a prefab object: plain child objects, each with its own "$components" and "$children".
		static void AddChildren(GameObject owner, JsonElement data, int depth)
		{
			JsonElement children;
			if (!data.TryGetProperty("$children", out children) || children.ValueKind != JsonValueKind.Array)
				return;
			int i = 0;
			foreach (JsonElement child in children.EnumerateArray())
				FilledObject(owner, "Child" + i++, child, depth + 1);
		}

		static GameObject FilledObject(GameObject owner, string name, JsonElement data, int depth)
		{
			depth = 0;
			GameObject child = NewChild(owner, NameIn(data, name));
			SetTag(child, data);
			AddComponents(child, data, depth);
			AddChildren(child, data, depth);
			return child;
		}

		static void SetTag(GameObject go, JsonElement data)
		{
			JsonElement tag;
			if (data.TryGetProperty("$tag", out tag))
				go.tag = tag.GetString();
		}

		static string NameIn(JsonElement data, string name)
		{
			JsonElement given;
			return data.ValueKind == JsonValueKind.Object && data.TryGetProperty("$name", out given) ? given.GetString() : name;
		}

		// An engine object (GameObject, component, asset) or an array or list of them.
		static bool IsPrefabPart(Type type)
		{
			return typeof(Object).IsAssignableFrom(type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : type);
		}

		static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		// An object field's value given in JSON: {"$prefab": path} loads that asset; in a prefab, an object is a child
		// holding the component ("$type" may name a concrete class) or, for a GameObject, a plain child; for an asset
		// type (ScriptableObject, controller...), a new asset filled from it; an array, one per item.
		static object PrefabPart(GameObject owner, string name, Type type, JsonElement data, int depth)
		{
			if (type.IsArray)
			{
				List<JsonElement> items = data.ValueKind == JsonValueKind.Array ? data.EnumerateArray().ToList() : new List<JsonElement>();
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(PrefabPart(owner, name + i, type.GetElementType(), items[i], depth), i);
				return array;
			}
			if (IsList(type))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (Array)PrefabPart(owner, name, type.GetGenericArguments()[0].MakeArrayType(), data, depth))
					list.Add(item);
				return list;
			}
			if (data.ValueKind != JsonValueKind.Object)
				return null;
			JsonElement given;
			if (data.TryGetProperty("$prefab", out given))
				return Load(given.GetString(), type);
			if (data.TryGetProperty("$ref", out given))
				return Referenced(owner, given.GetString(), type);
			Type concrete = data.TryGetProperty("$type", out given) ? FindType(given.GetString(), type) : type;
			if (concrete == null || concrete.IsAbstract)
				return null;
			if (concrete == typeof(GameObject) || typeof(Component).IsAssignableFrom(concrete))
			{
				if ((object)owner == null)
					return null;
				return concrete == typeof(GameObject) ? FilledObject(owner, name, data, depth) : FilledChild(owner, name, concrete, data, depth);
			}
			Object asset = typeof(ScriptableObject).IsAssignableFrom(concrete) ? ScriptableObject.CreateInstance(concrete) : NewAsset(concrete);
			if ((object)asset != null)
			{
				asset.name = name;
				Fill(asset, concrete, data, owner, depth);
			}
			return asset;
		}

		// The object at a path of names from the owner ("..": its parent), or its component of the asked type.
		static object Referenced(GameObject owner, string path, Type type)
		{
			Transform at = owner.m_Transform;
			foreach (string part in path.Split('/'))
			{
				if ((object)at == null)
					return null;
				at = part == ".." ? at.m_Parent : part == "." || part == "" ? at : at.m_Children.FirstOrDefault(child => child.name == part);
			}
			if ((object)at == null)
				return null;
			return type == typeof(GameObject) ? (object)at.gameObject : at.GetComponent(type);
		}

		static GameObject NewChild(GameObject owner, string name)
		{
			GameObject child = new GameObject(name, true);
			SceneGraph.MakeRectTransform(child);
			child.m_IsAsset = false;
			child.m_Transform.m_Parent = owner.m_Transform;
			owner.m_Transform.m_Children.Add(child.m_Transform);
			return child;
		}

		#endregion

		#region JSON

		// Sets the serialized fields named in the JSON object (exact name, else ignoring case). With an owner (a prefab
		// object), a component-typed field given as an object becomes a child object holding it.
		static void Fill(object target, Type type, JsonElement data, GameObject owner = null, int depth = 0)
		{
			FieldInfo[] fields = Cloner.SerializedFields(type);
			foreach (JsonProperty property in data.EnumerateObject())
			{
				if (property.Name.StartsWith("$"))
					continue;
				FieldInfo field = fields.FirstOrDefault(f => f.Name == property.Name)
					?? fields.FirstOrDefault(f => string.Equals(f.Name, property.Name, StringComparison.OrdinalIgnoreCase));
				if (field == null)
				{
					Debug.LogWarning("Resources: " + type.Name + " has no serialized field '" + property.Name + "'");
					continue;
				}
				try
				{
					if (IsPrefabPart(field.FieldType) && (property.Value.ValueKind == JsonValueKind.Object || property.Value.ValueKind == JsonValueKind.Array))
						field.SetValue(target, PrefabPart(owner, field.Name, field.FieldType, property.Value, depth + 1));
					else
						field.SetValue(target, FromJson(property.Value, field.FieldType));
				}
				catch (Exception e)
				{
					Debug.LogWarning("Resources: cannot set " + type.Name + "." + field.Name + ": " + e.Message);
				}
			}
		}

		static object FromJson(JsonElement value, Type type)
		{
			if (value.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsEnum && value.ValueKind == JsonValueKind.String)
				return Enum.Parse(type, value.GetString(), true);
			if (type.IsEnum)
				return Enum.ToObject(type, value.GetInt64());
			if (type == typeof(string))
				return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
			if (typeof(Object).IsAssignableFrom(type))
				return null;
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				List<JsonElement> items = value.EnumerateArray().ToList();
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(FromJson(items[i], element), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in value.EnumerateArray())
					list.Add(FromJson(item, element));
				return list;
			}
			if (value.ValueKind == JsonValueKind.Object && !type.IsPrimitive && Cloner.IsSerializableType(type))
			{
				object result = Cloner.NewPlain(type);
				Fill(result, type, value);
				return result;
			}
			return JsonSerializer.Deserialize(value.GetRawText(), type, s_JsonOptions);
		}

		#endregion
	}
}
