// Stand-in for Boo.Lang (the Boo runtime that Unity shipped, not shipped here): ICallable, DuckTyped and the converter's RuntimeServices.
using System;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}

	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// Only plain casts and IConvertible conversions are tried here; Boo's Coerce also tries
		/// the types' implicit conversion operators.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		// Value equality; numbers of different types compare by value.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object o) { return o.GetType().IsPrimitive && !(o is bool) && !(o is char) || o is decimal; }

		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }
		public static bool UnboxBoolean(object value) { return Convert.ToBoolean(value); }
	}
}
