/*
 * Shield trigger on a tank: a pooled bullet whose caster is a different tank is returned to its
 * pool at once, while the tank's own bullets and casterless ones pass.
 */
using UnityEngine;
using dorveno;
using Utils;
using dorveno.bullets;

namespace LevelObjects
{
	public class ShieldInteractorView : InteractorView
	{
		private void OnTriggerEnter(Collider col)
		{
			var bullet = col.GetComponent<simple_bullet> ();

			if (bullet != null && bullet.ownerCaster!=null) {
				var parentTank = transform.parent.GetComponent<tankobject> ();
				if (bullet.ownerCaster != parentTank) {
					bullet.GetComponent<ObjectInPool>().SetNoUse (0f);
				}
			}
		}
	}
}
