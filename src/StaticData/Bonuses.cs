namespace StaticData.Bonuses
{
	public class Bonus
	{
		public StaticData.weapon m_recordWeapon;
	}

	public static class BonusDb
	{
		// The bonus giving the weapon record of that name, null when there is none.
		public static Bonus getByWeaponName(string name)
		{
			foreach (var kv in StaticDb.Instance.weapon)
			{
				if (kv.Value.name.Value == name)
				{
					return new Bonus { m_recordWeapon = kv.Value };
				}
			}
			return null;
		}
	}
}
