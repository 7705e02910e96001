/*
 * Keeps a width-by-height grid of tile objects in a flat array indexed y * width + x, plus a list
 * of environment objects that the editing calls find by distance from a point. Each cell is
 * cellSize world units square, and world X and Z give its column and row. On in-range coordinates,
 * placing, replacing and rotating a tile all end in OnUpdateTile, which asks the changed cell and
 * its eight neighbours to refresh through their TileBrush components. Any cell that reports a
 * change spreads the refresh again from itself. GetTileBrush and isBlocked answer queries against
 * the same grid, and isBlocked also checks cell names against the terrain prefabs in asset.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class Map : MonoBehaviour
{
    public bool UndoEnable { get; set; }
    public int width;//width in tiles 
    public int height;//height in tiles 
    public MapAsset asset;
    /// <summary>
    /// Row-major cells: cell (x, y) is at index y * width + x, so indexing needs at least width *
    /// height entries; a null entry means no tile has been placed there.
    /// </summary>
    public Transform[] m_arCells;
    /// <summary>
    /// Environment objects parented to the map; the edit methods find them by 3D distance from a
    /// point, not by grid cell.
    /// </summary>
    public List<Transform> m_arEnv;

    public Material m_sharedMaterial;
    public string m_name;
    /// <summary>
    /// World positions are divided by this to get cell indices, so world x = 25 falls in column 2
    /// (25 / 10 = 2.5, truncated).
    /// </summary>
    public readonly float cellSize = 10f;

    /// <summary>
    /// Returns every environment object strictly closer than fRadiuse to vPos, measured in 3D so
    /// height differences count; returns an empty list when none match.
    /// </summary>
    public List<Transform> GetEnvObjects(Vector3 vPos, float fRadiuse)
    {
        List<Transform> lOutTeansform = new List<Transform>();
        foreach (Transform trans in m_arEnv)
        {
            float fDist = Vector3.Distance(trans.position, vPos);
            if (fDist < fRadiuse)
                lOutTeansform.Add(trans);
        }
        return lOutTeansform;
    }

    //ротация обьекта окружения в сцене
    public void RotateEnvObj(Vector3 vPos, Transform pref)
    {
        // Each object within 1 unit of vPos turns a further 90 degrees about Y, so four calls
        // bring it back to where it started.
        foreach (Transform trans in m_arEnv)
        {
            float fDist = Vector3.Distance(trans.position, vPos);
            if (fDist < 1f)
            {
                trans.rotation = trans.rotation * Quaternion.Euler(0, 90, 0);
            }

        }
    }
    //включаем или выключаем объекты в зависимости от bEnable -- данное действие необходимо для оптимизации в редакторе, когда с карты убираются
    // все объекты окружения. Поэтому объекты лишь выключаем и рандомно распологаем их по карте при переключении в игровой режим(функция FillEnv).
    public void EnableEnv(bool bEnable)
    {
        foreach (Transform trans in m_arEnv)
        {
            trans.gameObject.SetActive(bEnable);
        }
    }
    //распологаем случайным(вероятностным) образом ранее удаленные объекты окружения
    public void FillEnv(float fFill)
    {
        foreach (Transform trans in m_arEnv)
        {
            // Random.Range(0f, 1f) includes both ends, so each object stays active with a chance
            // of about fFill: 0.3 keeps roughly 30%, and 1 or more keeps them all.
            if (Random.Range(0f, 1f) > fFill)
            {
                trans.gameObject.SetActive(false);
            }
            else
                trans.gameObject.SetActive(true);
        }
    }
    //удаление объекта окружения в режиме редактрования карты по позиции где произошло событие в редакторе
    public void RemoveEnvObj(Vector3 vPos, Transform pref, float fBrushSize = 1f)
    {
        // Matches are gathered first and destroyed in a second loop, because removing items from
        // m_arEnv while a foreach is walking it would throw.
        List<Transform> toDeleteTeansform = new List<Transform>();
        foreach (Transform trans in m_arEnv)
        {
            float fDist = Vector3.Distance(trans.position, vPos);
            if (fDist < fBrushSize)
            {
                toDeleteTeansform.Add(trans);
            }

        }
        // DestroyImmediate removes the object at once, which also works in edit mode; the dead
        // reference is then taken out of the list.
        foreach (Transform trans in toDeleteTeansform)
        {
            DestroyImmediate(trans.gameObject);
            m_arEnv.Remove(trans);
        }
    }

    //Добавление объекта окружения в map в режиме редактрования карты по позиции события в редакторе 
    public Transform AddEnvObj(Vector3 vPos, Transform pref, Quaternion rot, bool bWhithDelete=true)
    {
        //1-ый удаляем старые объекты в данной позиции
        if (bWhithDelete)
        {
            // At most one object within 1 unit is removed. The break is needed because Remove
            // inside this foreach would break the enumerator on its next step. Null entries are
            // skipped.
            foreach (Transform trans in m_arEnv)
            {
                if (trans == null) continue;
                float fDist = Vector3.Distance(trans.position, vPos);
                if (fDist < 1f)
                {
                    DestroyImmediate(trans.gameObject);
                    m_arEnv.Remove(trans);
                    break;
                }
            }
        }

        //2-ой - добавляем новый объект
        Transform res = Instantiate(pref, vPos, Quaternion.identity);
        // Keeps the prefab's name instead of the "(Clone)" name Unity gives instances.
        res.name = pref.name;
        // The object is parented to the map first, and then the requested rotation replaces the
        // identity used at Instantiate.
        res.parent = this.transform;
        res.rotation = rot;
        m_arEnv.Add(res);

        return res;
    }

    /// <summary>
    /// Truncation toward zero means a small negative position such as x = -5 gives (int)(-0.5) = 0,
    /// so it lands in column 0 rather than being rejected.
    /// </summary>
    public void ReplaceCell(Vector3 vPos, Transform pref)
    {
        int x = (int)(vPos.x / cellSize);
        int y = (int)(vPos.z / cellSize);
        ReplaceCell(x, y, pref);
    }

    /// <summary>
    /// Unlike the other grid accessors, this one does no range check, so callers must keep 0 &lt;=
    /// x &lt; width and 0 &lt;= y &lt; height.
    /// </summary>
    public Vector3 GetCellPos(int x, int y)
    {
        return m_arCells[y * width + x].position;
    }

    public void ReplaceCell(int iX, int iY, Transform pref)
    {
        if (iX >= width || iY >= height || iX < 0 || iY < 0)
            return;

        // The old tile's rotation is carried over to its replacement; an empty cell starts at
        // identity.
        Quaternion rot = Quaternion.identity;
        //удалим прошлый ландшафт
        if (m_arCells[iY * width + iX] != null)
        {
            rot = m_arCells[iY * width + iX].rotation;
            DestroyImmediate(m_arCells[iY * width + iX].gameObject);
               
        }
        Transform tile = Instantiate(pref);
        tile.name = pref.name;
        tile.rotation = rot;

        // The prefab's variant id is copied onto the new instance; the instance is expected to
        // have the same component as the prefab.
        World.TileBrushEx ptileex = pref.GetComponent<World.TileBrushEx>();
        if (ptileex != null) tile.GetComponent<World.TileBrushEx>().m_iVariantId = ptileex.m_iVariantId;

        // InsertTile positions the tile, stores it in the grid and starts the neighbour refresh.
        InsertTile(iX, iY, tile);
       
    }

    public void RotateCell(Vector3 vPos)
    {
        // Same world-to-cell truncation as ReplaceCell, so a cell is selected by where the click
        // falls on the X/Z plane.
        int x = (int)(vPos.x / cellSize);
        int y = (int)(vPos.z / cellSize);        

        if (x >= width || y >= height || x < 0 || y < 0)
            return;

        
        // An empty cell is not rotated, but its neighbours are still asked to refresh.
        if(m_arCells[y * width + x]!=null)
            m_arCells[y * width + x].rotation = m_arCells[y * width + x].rotation*Quaternion.Euler(0,90,0);

        OnUpdateTile(x, y);
    }
    /// <summary>
    /// Unlike the overload above, this sets an absolute rotation rather than adding 90 degrees.
    /// </summary>
    public void RotateCell(int iX, int iY, Quaternion rot)
    {
        if (iX >= width || iY >= height || iX < 0 || iY < 0)
            return;


        if (m_arCells[iY * width + iX] != null)
            m_arCells[iY * width + iX].rotation = rot;

        OnUpdateTile(iX, iY);
    }


    public void InsertTile(int x, int y, Transform tile)
    {
        if (x >= width || y >= height || x < 0 || y < 0)
        {
            return;
        }

        // The tile is centred in its cell: cell (2, 3) with cellSize 10 is placed at (25, 0, 35).
        tile.position = new Vector3(x*cellSize+cellSize/2f, 0f, y*cellSize + cellSize / 2f);
        // Tiles with a TileBrush are reset to identity, which overrides any rotation that
        // ReplaceCell carried over.
        if (tile.GetComponent<World.TileBrush>() != null)
            tile.rotation = Quaternion.identity;
        tile.parent = this.transform;
        // The slot is overwritten without destroying any tile already in it; ReplaceCell does that
        // destruction before calling here.
        m_arCells[y * width + x] = tile;

        OnUpdateTile(x, y);
    }

    /// <summary>
    /// Requests a refresh of all eight neighbours and then the cell itself; RequestUpdate skips any
    /// coordinate outside the grid.
    /// </summary>
    public void OnUpdateTile(int x,int y)
    {
        RequestUpdate(x-1, y-1);
        RequestUpdate(x-1, y);
        RequestUpdate(x, y-1);

        RequestUpdate(x+1, y+1);
        RequestUpdate(x+1, y);
        RequestUpdate(x, y+1);

        RequestUpdate(x - 1, y + 1);
        RequestUpdate(x + 1, y - 1);

        RequestUpdate(x, y );
    }

    /// <summary>
    /// Returns the cell's TileBrush when the tile's GameObject name equals name, or when name
    /// appears in that brush's Neighbors list. Otherwise it returns null, including for
    /// out-of-range cells and for null cells, which are also logged.
    /// </summary>
    public World.TileBrush GetTileBrush(int x, int y,string name)
    {
        if (x >= width || y >= height || x < 0 || y < 0)
        {
            return null;
        }

        if(m_arCells[y*width+x]==null)
        {
            Debug.LogError("Found NULL cell (" + x + "," + y + ") - index:" + (y * width + x));
            return null;
        }

        World.TileBrush tb = m_arCells[y * width + x].GetComponent<World.TileBrush>();

        if (tb == null)
        {
            return null;
        }
        // A tile of another kind still counts as a match if it lists the requested name among its
        // Neighbors.
        if(name != tb.name)
        {
            //если рассматриваемый тайл уже имеет не рассматриваемый, но связанный с ним тайл, то данный тайл учитываем для отрисовки
            if(tb.Neighbors != null)
            {
                foreach(string n in tb.Neighbors)
                {
                    if( name == n)
                        return tb;
                }
            }
            return null;
        }

        return tb;
    }

    /// <summary>
    /// Out-of-range and empty cells count as blocked, and so does any tile with a Collider. A tile
    /// without a Collider is open only if its name matches one of asset.m_terrain.
    /// </summary>
    public bool isBlocked(int x, int y)
    {
        if (x >= width || y >= height ||x<0 || y<0)
        {
            return true;
        }

        if (m_arCells[y*width+x] == null)
        {
            Debug.LogError("Found NULL cell (" + x + "," + y + ") - index:" + (y * width + x));
            return true;
        }

        Collider pc = m_arCells[y*width+x].GetComponent<Collider>();
        if(pc == null)
        {
            // This name match depends on ReplaceCell naming each instance after its prefab.
            foreach(Transform pt in asset.m_terrain)
            {
                if(pt.name == m_arCells[y * width + x].name)
                    return false;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// If UpdateTile reports a change, the refresh spreads from this cell through OnUpdateTile
    /// again, so the recursion ends only when the tiles it reaches return false.
    /// </summary>
    void RequestUpdate(int x, int y)
    {
        if (x >= width || y >= height || x < 0 || y < 0)
        {
            return;
        }

        if (m_arCells[y * width + x] == null)
        {
            
            return;
        }

        World.TileBrush tb = m_arCells[y * width + x].GetComponent<World.TileBrush>();

        if (tb == null)
        {
            return;
        }
        if (tb.UpdateTile(x, y, this))
            OnUpdateTile(x, y);
 
    }

    void Start()
    {
    }
  
   
    void OnDrawGizmos()
    {
    }
}
