// Stand-in for UnityEngine.Object: names, cloning, destruction, and the "destroyed is null" comparisons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string mName = "";
		internal bool mDestroyed;

		public string name { get { return getName(); } set { setName(value); } }
		internal virtual string getName() { return mName; }
		internal virtual void setName(string value) { mName = value; }

		internal static bool isNull(Object o) { return (object)o == null || o.mDestroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = isNull(x), yn = isNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !isNull(exists); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && isNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return mDestroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { World.destroyLater(obj); }
		public static void DestroyImmediate(Object obj) { World.destroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = gameObjectOf(target);
			// This marks the root of the target's hierarchy, so a child target keeps its whole
			// tree; Unity accepts only root objects and warns for a child.
			if (go != null) go.transform.root.gameObject.mDontDestroy = true;
		}

		internal static GameObject gameObjectOf(Object o) { return o as GameObject ?? (o as Component)?.gameObject; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.clone(original, true, position, rotation);
		}
	}

	/// Copies objects the way the editor's serialization would.
	internal static class Cloner
	{
		internal static Object clone(Object original, bool place = false, Vector3 position = default, Quaternion rotation = default)
		{
			if (Object.isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = Object.gameObjectOf(original);
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				var map0 = new Dictionary<Object, Object> { [original] = copy };
				copyFields(original, copy, map0);
				copy.mName = original.mName + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root;
			World.sDefer++;
			try
			{
				root = cloneTree(src, null, map);
				foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);
				root.mName = src.mName + "(Clone)";
				if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally { World.sDefer--; }
			if (World.sDefer == 0) World.refresh(root);
			return map[original];
		}

		static GameObject cloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.mName);
			go.mActive = src.mActive;
			go.mLayer = src.mLayer;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, st = src.transform;
			t.mLocalPosition = st.mLocalPosition; t.mLocalRotation = st.mLocalRotation; t.mLocalScale = st.mLocalScale;
			if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
			foreach (Component c in src.mComponents)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(nc);
				if (c is Behaviour b) ((Behaviour)nc).mEnabled = b.mEnabled;
				map[c] = nc;
			}
			foreach (Transform child in st.mChildren) cloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

		/// Fields the editor would serialize: public or [SerializeField], not [NonSerialized], not static/readonly/delegates.
		/// Components defined by the engine stand-in itself keep all their own state.
		internal static FieldInfo[] fieldsOf(Type type)
		{
			if (sFields.TryGetValue(type, out FieldInfo[] found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			}
			return sFields[type] = list.ToArray();
		}

		static void copyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in fieldsOf(from.GetType()))
			{
				object v = copyValue(f.GetValue(from), map, depth);
				if (v != skip) f.SetValue(to, v);
			}
		}

		static readonly object skip = new object();

		static object copyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type vt = v.GetType();
			// Structs are returned as they are, so an Object reference inside a serializable
			// struct still points into the source hierarchy; Unity remaps such references to the
			// copies.
			if (vt.IsValueType || v is string) return v;
			if (depth > 10) return skip;
			if (v is Array a)
			{
				Type et = vt.GetElementType();
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) { object e = copyValue(a.GetValue(i), map, depth + 1); if (e != skip) na.SetValue(e, i); }
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) { object c = copyValue(e, map, depth + 1); nl.Add(c == skip ? null : c); }
				return nl;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object n = Activator.CreateInstance(vt, true);
				copyFields(v, n, map, depth + 1);
				return n;
			}
			return skip;
		}
	}
}
