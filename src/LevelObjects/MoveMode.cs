/*
 * Four move modes, numbered 0 to 3 in declaration order.
 */
namespace LevelObjects
{
	public enum MoveMode
	{
		RANDOM_WALK = 0,
		TREE,
		TRASH,
		WATER_TOWER,
	};
}
