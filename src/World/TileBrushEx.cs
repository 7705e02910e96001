namespace World
{
	// a tile with several variants of each look: m_arLooks holds 16 looks a variant
	public class TileBrushEx : TileBrush
	{
		public int m_iVariantId;

		protected override int GetLook( int iMask )
		{
			return m_iVariantId * 16 + iMask;
		}
	}
}
