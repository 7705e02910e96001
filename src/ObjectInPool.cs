using UnityEngine;
using System.Collections;
using Utils;

// an object that Utils.ObjectsPool hands out and takes back
public class ObjectInPool : MonoBehaviour
{
	public System.Action<bool> onAwake;

	private bool m_bUsed;
	private int m_iUseId;

	public WPtr<ObjectsPool> Pool { get; set; }

	public bool Used
	{
		get { return m_bUsed; }
		set
		{
			if (m_bUsed == value)
			{
				return;
			}
			m_bUsed = value;
			m_iUseId++;
			gameObject.SetActive(value);

			ObjectsPool pool = Pool != null ? Pool.Obj : null;
			if (pool != null)
			{
				if (value)
				{
					pool.OnUsed(this);
				}
				else
				{
					pool.OnNotUsed(this);
				}
			}

			if (onAwake != null)
			{
				onAwake(value);
			}
		}
	}

	// hands the object back to its pool after fDelay seconds
	public void SetNoUse(float fDelay)
	{
		if (fDelay <= 0)
		{
			Used = false;
			return;
		}
		StartCoroutine(NoUseAfter(fDelay, m_iUseId));
	}

	IEnumerator NoUseAfter(float fDelay, int iUseId)
	{
		yield return new WaitForSeconds(fDelay);
		// not when it was taken back and handed out again meanwhile
		if (iUseId == m_iUseId)
		{
			Used = false;
		}
	}
}
