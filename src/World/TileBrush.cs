using UnityEngine;

namespace World
{
	// a map tile that joins its look with the tiles beside it
	public class TileBrush : MonoBehaviour
	{
		public string[] Neighbors;
		public Transform[] m_arLooks; // a look per mask of joined sides: 1 up (+z), 2 right (+x), 4 down, 8 left

		int m_iLook = -1;

		public bool UpdateTile( int x, int y, Map map )
		{
			int iMask = 0;
			if ( map.GetTileBrush( x, y + 1, name ) != null ) iMask |= 1;
			if ( map.GetTileBrush( x + 1, y, name ) != null ) iMask |= 2;
			if ( map.GetTileBrush( x, y - 1, name ) != null ) iMask |= 4;
			if ( map.GetTileBrush( x - 1, y, name ) != null ) iMask |= 8;

			int iLook = GetLook( iMask );
			if ( iLook == m_iLook )
			{
				return false;
			}

			m_iLook = iLook;
			for ( int i = 0; m_arLooks != null && i < m_arLooks.Length; i++ )
			{
				m_arLooks[i].gameObject.SetActive( i == m_iLook );
			}
			return true;
		}

		protected virtual int GetLook( int iMask )
		{
			return iMask;
		}
	}
}
