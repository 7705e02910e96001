namespace dorveno
{
	// index into the minimap's m_arPrefabs
	public enum ETileType
	{
		PLAYER = 0,
		ENEMY,
		BONUS,
		WALL,
	};
}
