/*
 * Weapon slot kinds; BattleScene gives ALT and SPEC slots activation buttons.
 */
namespace dorveno
{
	public enum EWeaponType
	{
		DEFAULT = 0,
		ALT,
		SPEC,
	};
}
