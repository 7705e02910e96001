/*
 * Holds a role's integer stats, each with a current value, a maximum and a value restored on
 * revive, and applies modifiers to them. Base numbers live in m_arParams. Every change recomputes
 * a derived copy in m_arModParams, which readers see and which is passed to Owner under the stat
 * name and the name plus ".max". Init must run before AddRoleParam, and a stat type must be added
 * before its values or modifiers are set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Selects which number of a stat a modifier targets: the current value, the maximum or the revive
/// value.
/// </summary>
public enum EValueType
{
	VALUE = 0,
	MAX,
	REVIVE,
};

/// <summary>
/// Sets how a modifier combines. UpdateModParams applies all ADD modifiers first, then all MULT,
/// then all SET.
/// </summary>
public enum EApplyType
{
	ADD	= 0,
	SET,
	MULT
};

namespace dorveno
{
	public class Modifier 
	{
		public EValueType ValueType { get; set; }
		public EApplyType ApplyType { get; set; }
		public float Value { get; set; }
	};

	public class Param
	{
		public string 				m_strName;

		public int 					m_iVal;
		public int 					m_iMaxVal;
		public int 					m_iReviveValue;

		/// <summary>
		/// Modifier lists are filled only on base params; the derived copies keep theirs empty.
		/// </summary>
		public List<Modifier> 		m_arAddModifiers = new List<Modifier>();
		public List<Modifier> 		m_arSetModifiers = new List<Modifier>();
		public List<Modifier> 		m_arMultModifiers = new List<Modifier>();
	};

	public class RoleParams
	{
		/// <summary>
		/// Base stats, changed only by the setters here; m_arModParams holds the results after
		/// modifiers.
		/// </summary>
		private Dictionary<EParamType, Param> m_arParams = new Dictionary<EParamType, Param>();
		private Dictionary<EParamType, Param> m_arModParams = new Dictionary<EParamType, Param>();
		
		public sceneobject Owner { get; private set;}

		public virtual void Init( sceneobject item )
		{
			Owner = item;
		}

		public int GetVal( EParamType eType )
		{
			// Reads the derived value. An unknown type throws from the dictionary indexer, whereas
			// GetParam logs and returns null.
			return m_arModParams[ eType ].m_iVal;
		}

		public Param GetParam( EParamType eType )
		{
			if ( !m_arModParams.ContainsKey( eType ) )
			{
				Debug.LogError("GET PARAM:" + eType + " OW:" + Owner.gameObject.name );
				return null;
			}

			return m_arModParams[ eType ];
		}

		public void AddModifier( EParamType eType, Modifier mod )
		{
			lock( m_arParams )
			{
				var param = m_arParams[ eType ];
				switch( mod.ApplyType )
				{
				case EApplyType.ADD:
					param.m_arAddModifiers.Add( mod );
					break;
				case EApplyType.SET:
					param.m_arSetModifiers.Add( mod );
					break;
				case EApplyType.MULT:
					param.m_arMultModifiers.Add( mod );
					break;
				}
			}
			UpdateModParams();
		}

		public void RemoveModifier( EParamType eType, Modifier mod )
		{
			lock( m_arParams )
			{
				var param = m_arParams[ eType ];
				switch( mod.ApplyType )
				{
				case EApplyType.ADD:
					// Modifier does not override Equals, so List.Remove compares references. The
					// same instance given to AddModifier must be passed, and only its first
					// occurrence is removed.
					param.m_arAddModifiers.Remove( mod );
					break;
				case EApplyType.SET:
					param.m_arSetModifiers.Remove( mod );
					break;
				case EApplyType.MULT:
					param.m_arMultModifiers.Remove( mod );
					break;
				}
			}
			UpdateModParams();
		}
		
		public void SetVal( EParamType eType, int iVal )
		{
			lock( m_arParams )
			{
				var param = m_arParams[ eType ];
				param.m_iVal = iVal;

				// This clamp uses the base maximum, not the maximum after modifiers;
				// UpdateModParams clamps the derived value again.
				if ( param.m_iVal > param.m_iMaxVal )
				{
					param.m_iVal = param.m_iMaxVal;
				}
			}
			UpdateModParams();
		}

		public void SetParam( EParamType eType, Param iVal )
		{
			lock( m_arParams )
			{
				var param = m_arParams[ eType ];
				param.m_iVal = iVal.m_iVal;
				param.m_iReviveValue = iVal.m_iReviveValue;
				param.m_iMaxVal = iVal.m_iMaxVal;
			}
			UpdateModParams();
		}

		public virtual bool AddRoleParam( EParamType eType, string strName, int iVal, int iMaxVal, int iReviveVal )
		{
			Param par;
			// A type already present is left unchanged and false is returned.
			if ( m_arParams.TryGetValue( eType, out par ) ) 
			{
				return false;
			}

			par = new Param();
			par.m_iMaxVal = iMaxVal;
			par.m_iVal = iVal;
			par.m_strName = strName;
			par.m_iReviveValue = iReviveVal;

			m_arParams.Add( eType, par );

			// A separate Param object, so recomputing the derived copy never changes the base one.
			par = new Param();
			par.m_iMaxVal = iMaxVal;
			par.m_iVal = iVal;
			par.m_strName = strName;
			par.m_iReviveValue = iReviveVal;

			m_arModParams.Add( eType, par );

			Owner.SetPropertyValue( strName, iVal );
			Owner.SetPropertyValue( strName +".max", iMaxVal );

			return true;
		}

		public virtual void Revive()
		{
			// The lock is reentrant for the same thread, so the nested lock in UpdateModParams
			// does not block.
			lock( m_arParams )
			{
				foreach( var pair in m_arParams )
				{
					var param = pair.Value;
					param.m_iVal = param.m_iReviveValue;
				}
				UpdateModParams();
			}
		}

		private void UpdateModParams()
		{
			lock( m_arParams )
			{
				// Each derived stat restarts from its base numbers, so modifiers never stack
				// across recomputations.
				foreach( var param in m_arParams )
				{
					m_arModParams[ param.Key ].m_iVal = param.Value.m_iVal;
					m_arModParams[ param.Key ].m_iMaxVal = param.Value.m_iMaxVal;
					m_arModParams[ param.Key ].m_iReviveValue = param.Value.m_iReviveValue;
				}


				foreach( var param in m_arParams)
				{
					foreach( Modifier mod in param.Value.m_arAddModifiers )
					{
						if ( mod.ValueType == EValueType.VALUE )
						{
							m_arModParams[ param.Key ].m_iVal += (int)mod.Value;
						}
						else if ( mod.ValueType == EValueType.MAX )
						{
							m_arModParams[ param.Key ].m_iMaxVal += (int)mod.Value;
						}
						else if ( mod.ValueType == EValueType.REVIVE )
						{
							m_arModParams[ param.Key ].m_iReviveValue += (int)mod.Value;
						}
					}

					float fMult = 1.0f;
					float fMaxMult = 1.0f;
					float fReviveMult = 1.0f;

					// Multipliers add rather than compound. For example, two VALUE MULT modifiers
					// of 0.5 give a factor of 2.0, not 2.25.
					foreach( Modifier mod in param.Value.m_arMultModifiers )
					{
						if ( mod.ValueType == EValueType.VALUE )
						{
							fMult += mod.Value;
						}
						else if ( mod.ValueType == EValueType.MAX )
						{
							fMaxMult += mod.Value;
						}
						else if ( mod.ValueType == EValueType.REVIVE )
						{
							fReviveMult += mod.Value;
						}
					}

					// The int cast truncates toward zero. For example, 7 * 1.5 = 10.5 becomes 10.
					m_arModParams[ param.Key ].m_iVal = (int)(m_arModParams[ param.Key ].m_iVal * fMult );
					m_arModParams[ param.Key ].m_iMaxVal = (int)(m_arModParams[ param.Key ].m_iMaxVal * fMaxMult );
					m_arModParams[ param.Key ].m_iReviveValue = (int)(m_arModParams[ param.Key ].m_iReviveValue * fReviveMult );

					// SET modifiers override the earlier steps. When several target the same
					// number, the last one in the list wins.
					foreach( Modifier mod in param.Value.m_arSetModifiers )
					{
						if ( mod.ValueType == EValueType.VALUE )
						{
							m_arModParams[ param.Key ].m_iVal = (int)mod.Value;
						}
						else if ( mod.ValueType == EValueType.MAX )
						{
							m_arModParams[ param.Key ].m_iMaxVal = (int)mod.Value;
						}
						else if ( mod.ValueType == EValueType.REVIVE )
						{
							m_arModParams[ param.Key ].m_iReviveValue = (int)mod.Value;
						}
					}

					// For example, base 100 with max 100, an ADD MAX of 20 and a MULT VALUE of 0.5
					// give max 120 and value 150, which is clamped here to 120.
					if ( m_arModParams[ param.Key ].m_iVal > m_arModParams[ param.Key ].m_iMaxVal )
					{
						m_arModParams[ param.Key ].m_iVal = m_arModParams[ param.Key ].m_iMaxVal;
					}

					if ( m_arModParams[ param.Key ].m_iReviveValue > m_arModParams[ param.Key ].m_iMaxVal )
					{
						m_arModParams[ param.Key ].m_iReviveValue = m_arModParams[ param.Key ].m_iMaxVal;
					}

					// Sent with SET, so the owner's properties match the derived numbers after
					// every change.
					Owner.TryChangePropertyInt( param.Value.m_strName, m_arModParams[ param.Key ].m_iVal, EPropertyOp.SET );
					Owner.TryChangePropertyInt( param.Value.m_strName + ".max", m_arModParams[ param.Key ].m_iMaxVal, EPropertyOp.SET );
				}
			}
		}
	}
}
