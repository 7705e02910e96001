/*
 * A base scene component that keeps named values in a lock-guarded Hashtable and owns a RoleParams
 * created and bound to it in the constructor. Every write goes through SetPropertyValue, which
 * also records the latest value per name and bumps PropertiesRevision. TryChangePropertyInt
 * applies SET, ADD or MULT to int values and then calls the virtual OnPropertyChanged hook, which
 * subclasses override to react.
 */
using UnityEngine;
using System.Collections;

namespace dorveno
{

public class sceneobject : MonoBehaviour 
{
	readonly Hashtable m_properties;
	public SO_TYPE objTag;

	object m_propertyLock = new object();

	/// <summary>
	/// Keeps the newest value written for each name, alongside Properties.
	/// </summary>
	Hashtable m_arChangedProperties = new Hashtable();

	protected sceneobject()
	{
		m_properties = new Hashtable();
		RoleParams = new RoleParams();
		RoleParams.Init(this);
	}

	public RoleParams RoleParams { get; private set; }

	/// <summary>
	/// Game object properties
	/// </summary>
	protected Hashtable Properties
	{
		get { return m_properties; }
	}

	/// <summary>
	/// Number that increments on any property change
	/// </summary>
	public int PropertiesRevision { get; set; }

	/// <summary>
	/// True if the object has been destoryed
	/// </summary>
	public bool IsDestroyed { get; internal set; }

	/// <summary>
	/// Trigger aware enable flag
	/// </summary>
	public bool Enabled
	{
		get { return gameObject.activeInHierarchy; }
		set
		{
			if (gameObject == null)
				return;

			// Only a real change of activeInHierarchy toggles the object and raises
			// OnEnabledChanged.
			if (gameObject.activeInHierarchy != value)
			{
				gameObject.SetActive(value);

				OnEnabledChanged();
			}
		}
	}

	public int AttackSpeed 
	{
		get 
		{
			// A missing or non-int attack_cd reads as 1000, and a negative one as 1000000.
			int? v = this.Properties["attack_cd"] as int?;
			if (!v.HasValue)
				return 1000;
			if (v.HasValue && v.Value < 0)
				return 1000000;
			
			return v.Value;
		}
	}

	protected virtual void OnEnabledChanged()
	{
	}

	protected virtual void OnPropertyChanged(string strName)
	{
	}

	public virtual bool TryChangePropertyInt(string strPropertyName, int iValue, EPropertyOp op)
	{
		int? v1 = GetProperty(strPropertyName) as int?;

		// ADD and MULT need an existing int value and return false otherwise, while SET creates
		// the property. For example, hp 50 with ADD -20 stores 30 and then notifies with "hp".
		if (op != EPropertyOp.SET && !v1.HasValue)
			return false;

		switch (op)
		{
			case EPropertyOp.SET:
				SetPropertyValue(strPropertyName, iValue);
				OnPropertyChanged(strPropertyName);
				return true;
			case EPropertyOp.ADD:
				SetPropertyValue(strPropertyName, v1.Value + iValue);
				OnPropertyChanged(strPropertyName);
				return true;
			case EPropertyOp.MULT:
				SetPropertyValue(strPropertyName, v1.Value * iValue);
				OnPropertyChanged(strPropertyName);
				return true;
		}	
		return false;
	}


	public virtual void SetPropertyValue(string strPropertyName, object value)
	{
		lock (m_propertyLock)
		{
			if (Properties.ContainsKey(strPropertyName))
			{
				Properties[strPropertyName] = value;
			}
			else
			{
				Properties.Add(strPropertyName, value);
			}

			if (m_arChangedProperties.ContainsKey(strPropertyName))
			{
				m_arChangedProperties[strPropertyName] = value;
			}
			else
			{
				m_arChangedProperties.Add(strPropertyName, value);
			}
			
			// The revision is bumped on every write, even when the value is unchanged.
			PropertiesRevision++;
		}
	}

	public virtual object GetProperty(string strPropertyName)
	{
		lock (m_propertyLock)
		{
			if (Properties.ContainsKey(strPropertyName))
				return Properties[strPropertyName];
		}
		return null;
	}

	public virtual int GetPropertyInt(string strPropertyName)
	{
		lock (m_propertyLock)
		{
			if (Properties.ContainsKey(strPropertyName))
			{
				int? iRet = Properties[strPropertyName] as int?;
				if (iRet.HasValue)
				{
					return iRet.Value;
				}
			}

		}
		// Missing names and non-int values both read as 0, so callers cannot tell them apart from
		// a stored zero.
		return 0;
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
}
