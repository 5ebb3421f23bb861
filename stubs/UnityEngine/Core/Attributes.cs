// Stand-in for UnityEngine's script attributes (Unity engine, not shipped here): markers read by the stand-in engine or by nobody.
using System;

namespace UnityEngine
{
	// Marks a method Photon may call by name (PUN classic's UnityEngine.RPC).
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RPC : Attribute { }

	// AddComponent adds the named components first when they are missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
