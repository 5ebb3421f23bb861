// Stand-in for Unity's Instantiate (Unity engine, not shipped here): copies a GameObject tree with its components' fields as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.HostCopy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			if (place) { copy.tr.position = position; copy.tr.rotation = rotation; }
			foreach (var t in copy.tr.SelfAndDescendants())
				if (t.go.activeInHierarchy)
					foreach (var c in t.go.components.ToArray())
						if (c is MonoBehaviour mb) Engine.Wake(mb);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var pairs = new List<(Component, Component)>();
			var root = CopyObjects(src, parent, map, pairs);
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			return root;
		}
		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(src.name, src.tr.GetType());
			g.selfActive = src.selfActive; g.layer = src.layer; g.tag = src.tag; g.isStatic = src.isStatic;
			map[src] = g; map[src.tr] = g.tr;
			pairs.Add((src.tr, g.tr));
			if (parent != null) { g.tr.parentTr = parent; parent.children.Add(g.tr); }
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var d = Engine.Construct(c.GetType(), g);
				g.components.Add(d);
				if (d is MonoBehaviour mb) Engine.behaviours.Add(mb);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (var ch in src.tr.children) if (!ch.go.destroyed) CopyObjects(ch.go, g.tr, map, pairs);
			return g;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var f)) return f;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (var fi in t.GetFields(Decl))
				{
					if (fi.IsLiteral || (t == typeof(Transform) && (fi.Name == "parentTr" || fi.Name == "children"))) continue;
					bool engine = t.Assembly == stubs;
					// Only public, writable, non-[NonSerialized] fields of game scripts are
					// copied. A private field marked [SerializeField] keeps its constructor value
					// in the copy, whereas Unity's Instantiate copies it.
					if (!engine && (!fi.IsPublic || fi.IsInitOnly || fi.IsNotSerialized)) continue;
					list.Add(fi);
				}
			}
			return fieldCache[type] = list.ToArray();
		}

		// Stand-in components: every field copied (collections duplicated). Game scripts: Unity's serialised fields only.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType()))
			{
				var v = f.GetValue(src);
				if (f.DeclaringType.Assembly == stubs) f.SetValue(dst, EngineValue(v, map));
				else if (Serialised(f.FieldType, v, map, 0, out var copy)) f.SetValue(dst, copy);
			}
		}
		static object Mapped(object v, Dictionary<object, object> map) { return v != null && map.TryGetValue(v, out var m) ? m : v; }
		static object EngineValue(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return Mapped(o, map);
				case Events.UnityEventBase e: return e.HostCopy(x => Mapped(x, map));
				case Array a when a.Rank == 1:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Mapped(na.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(Mapped(x, map));
					return nl;
				case IDictionary d when v.GetType().IsGenericType:
					return Activator.CreateInstance(v.GetType(), d);
				default: return v;
			}
		}
		// Unity's rules: values, strings, Objects (remapped into the copy), arrays and Lists of these, [Serializable] classes (deep).
		static bool Serialised(Type type, object v, Dictionary<object, object> map, int depth, out object copy)
		{
			copy = v;
			// Every value type is copied as it stands, including a struct without [Serializable].
			// Unity's serializer would leave such a struct at its defaults in the copy.
			if (type.IsValueType || type == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(type)) { copy = Mapped(v, map); return true; }
			if (depth > 7) return false;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				var et = type.GetElementType();
				if (!SerialisableType(et)) return false;
				if (v == null) return true;
				var a = (Array)v; var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) { Serialised(et, a.GetValue(i), map, depth + 1, out var e); na.SetValue(e, i); }
				copy = na; return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = type.GetGenericArguments()[0];
				if (!SerialisableType(et)) return false;
				if (v == null) return true;
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var x in (IList)v) { Serialised(et, x, map, depth + 1, out var e); nl.Add(e); }
				copy = nl; return true;
			}
			if (!SerialisableType(type)) return false;
			// A null field or element of a [Serializable] class type stays null in the copy.
			// Unity's serializer gives such a field a new default instance instead.
			if (v == null || type.Assembly == stubs) return true;
			var vt = v.GetType();
			var n = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
			for (var t = vt; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Decl))
					if (f.IsPublic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && Serialised(f.FieldType, f.GetValue(v), map, depth + 1, out var fv))
						f.SetValue(n, fv);
			copy = n; return true;
		}
		static bool SerialisableType(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
		}
	}
}
