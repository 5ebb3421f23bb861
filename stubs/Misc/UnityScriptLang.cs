// Stand-in for UnityScript.Lang (Unity's UnityScript runtime, not shipped here): the dynamic Array, the converter's runtime services and builtins.
using System;
using System.Collections;
using System.Reflection;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public int length { get { return Count; } }

		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }

		public void Add(object value) { InnerList.Add(value); }
		public int push(object value) { InnerList.Add(value); return Count; }
		public void Remove(object obj) { InnerList.Remove(obj); }

		// A new Array: this one's items, then value's, then the extra items.
		public Array Concat(ICollection value, params object[] items)
		{
			var result = new Array();
			result.InnerList.AddRange(InnerList);
			result.InnerList.AddRange(value);
			result.InnerList.AddRange(items);
			return result;
		}

		public void Sort(Comparison<object> comparer)
		{
			var items = InnerList.ToArray();
			System.Array.Sort(items, comparer);
			InnerList.Clear();
			InnerList.AddRange(items);
		}
	}

	public static class UnityRuntimeServices
	{
		// The converted foreach loops write the loop variable back; the stand-in's enumerators need nothing.
		public static void Update(IEnumerator e, object newValue) { }

		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		// A property or field by name; on a Type, a static member or an enum value.
		public static object GetProperty(object target, string name)
		{
			var type = target as Type;
			if (type != null && type.IsEnum) return Enum.Parse(type, name);
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			object instance = type != null ? null : target;
			type = type ?? target.GetType();
			PropertyInfo property = type.GetProperty(name, flags);
			if (property != null) return property.GetValue(instance, null);
			FieldInfo field = type.GetField(name, flags);
			if (field != null) return field.GetValue(instance);
			throw new MissingMemberException(type.FullName, name);
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(float value) { return (int)value; }
	}
}
