/// <summary>
/// Parameter kinds, scene object tags compared as sides, and property operations.
/// </summary>
public enum EParamType
{
	HP = 0,
	MOVE_SPEED,
	DAMAGE_MULT,
	DAMAGE,
	ATTACK_COOLDOWN,
};

public enum SO_TYPE
{
	BONUS = 0,
	ENV,
	AI,
	PLAYER,
	VEHICLE,
};

public enum EPropertyOp
{
	SET = 0,
	ADD,
	MULT,
};
