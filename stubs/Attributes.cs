// Stand-in for Unity's script attributes (RequireComponent, SerializeField, Range, inspector hints).
using System;

namespace UnityEngine
{
	// AddComponent adds these component types first when the object lacks them.
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true, Inherited = true )]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent( Type requiredComponent ) { m_Type0 = requiredComponent; }
		public RequireComponent( Type requiredComponent, Type requiredComponent2 ) : this( requiredComponent ) { m_Type1 = requiredComponent2; }
		public RequireComponent( Type requiredComponent, Type requiredComponent2, Type requiredComponent3 ) : this( requiredComponent, requiredComponent2 ) { m_Type2 = requiredComponent3; }
	}

	// A private field that Instantiate copies like a public one.
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// Derives straight from Attribute in this stub, whereas Unity's RangeAttribute derives from
	/// PropertyAttribute.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;

		public RangeAttribute( float min, float max )
		{
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true )]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute( string header ) { this.header = header; }
	}

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class TooltipAttribute : Attribute
	{
		public readonly string tooltip;

		public TooltipAttribute( string tooltip ) { this.tooltip = tooltip; }
	}
}
