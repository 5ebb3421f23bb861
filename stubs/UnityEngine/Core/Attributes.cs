// Stand-in for UnityEngine's script attributes (Unity engine, not shipped here): markers read by the stand-in engine or by nobody.
using System;

namespace UnityEngine
{
	// Marks a method Photon may call by name (PUN classic's UnityEngine.RPC).
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RPC : Attribute { }

	// AddComponent adds the named component first when it is missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
