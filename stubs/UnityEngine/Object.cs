// Part of the stand-in for the game engine: the base Object (destroyed objects compare equal to null),
// Destroy, DontDestroyOnLoad, Instantiate (hierarchy clone with inner references remapped) and scene queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		internal static bool IsNull(Object o) => o is null || o.m_Destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		internal Object CloneRaw() => (Object)MemberwiseClone();
		public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);
		public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object obj)
		{
			// Any object is marked, child or root, where Unity applies DontDestroyOnLoad only to
			// root objects and warns for others.
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go is not null)
			{
				go.m_DontDestroyOnLoad = true;
			}
		}

		public static Object Instantiate(Object original) => Clone(original, false, Vector3.zero, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);

		private static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject go = original is Component comp ? comp.gameObject : original as GameObject;
			if (go is null)
			{
				Object copy = original.CloneRaw();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneHierarchy(go, map);
			if (place)
			{
				clone.transform.localPosition = position;
				clone.transform.localRotation = rotation;
			}
			EngineHost.AwakePass();
			return (Object)map[original];
		}

		// Active live objects of the type, in an array created with that element type.
		public static Object[] FindSceneObjectsOfType(Type type) => FindObjectsOfType(type, false);

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T), includeInactive);
		}

		public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
		{
			IEnumerable<Object> all = type == typeof(GameObject) ? EngineHost.s_Objects : EngineHost.s_Components;
			Object[] found = all.Where(o => !o.m_Destroyed && type.IsInstanceOfType(o)
				&& (includeInactive || (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy)).ToArray();
			Array arr = Array.CreateInstance(type, found.Length);
			found.CopyTo(arr, 0);
			return (Object[])arr;
		}

		// Cloning: objects, transforms and components of the hierarchy are copied; then every field of the
		// copied components that points into the original hierarchy is pointed at the copy. Arrays and lists
		// are copied, plain [Serializable] classes of the game are copied too (as the engine's serializer does).
		private static GameObject CloneHierarchy(GameObject root, Dictionary<object, object> map)
		{
			List<GameObject> originals = new List<GameObject>();
			EngineHost.CollectHierarchy(root, originals);
			List<Component> copies = new List<Component>();
			foreach (GameObject src in originals)
			{
				GameObject dst = new GameObject(src.name);
				dst.tag = src.tag;
				dst.m_ActiveSelf = src.m_ActiveSelf;
				dst.transform.localPosition = src.transform.localPosition;
				dst.transform.localRotation = src.transform.localRotation;
				dst.transform.localScale = src.transform.localScale;
				map[src] = dst;
				map[src.transform] = dst.transform;
				if (!ReferenceEquals(src, root))
				{
					Transform parent = (Transform)map[src.transform.m_Parent];
					dst.transform.m_Parent = parent;
					parent.m_Children.Add(dst.transform);
				}
			}
			foreach (GameObject src in originals)
			{
				GameObject dst = (GameObject)map[src];
				foreach (Component c in src.m_Components)
				{
					if (c is Transform)
					{
						continue;
					}
					// MemberwiseClone copies every field, private and unserialized ones included,
					// where Unity's Instantiate copies only serialized fields and leaves the rest
					// at their initial values.
					Component copy = (Component)c.CloneRaw();
					map[c] = copy;
					copy.OnCloned();
					copies.Add(copy);
					EngineHost.Attach(dst, copy);
				}
			}
			foreach (Component copy in copies)
			{
				RemapFields(copy, map);
			}
			GameObject clone = (GameObject)map[root];
			clone.name = root.name + "(Clone)";
			return clone;
		}

		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private static void RemapFields(object target, Dictionary<object, object> map)
		{
			Type type = target.GetType();
			if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string))
						{
							list.Add(f);
						}
					}
				}
				fields = list.ToArray();
				s_Fields[type] = fields;
			}
			foreach (FieldInfo f in fields)
			{
				object value = f.GetValue(target);
				object mapped = Remap(value, map);
				if (!ReferenceEquals(value, mapped))
				{
					f.SetValue(target, mapped);
				}
			}
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			if (map.TryGetValue(value, out object mapped))
			{
				return mapped;
			}
			Type type = value.GetType();
			if (value is Object || value is string || type.IsValueType || value is Delegate)
			{
				return value;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				if (!type.GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Remap(copy.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object copy = s_MemberwiseClone.Invoke(value, null);
				map[value] = copy;
				RemapFields(copy, map);
				return copy;
			}
			return value;
		}
	}
}
