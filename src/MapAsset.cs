/*
 * Holds prefab arrays for terrain, walls, canyons and environment objects. GetByName searches the
 * arrays in that order, so the first match wins when names repeat. When nothing matches, it logs
 * an error and returns null. Map.isBlocked reads m_terrain directly.
 */
using UnityEngine;

public class MapAsset : MonoBehaviour
{
    public Transform[] m_terrain;
    public Transform[] m_wall;
    public Transform[] m_canyon;

    public Transform[] m_env;

    void Start()
    {
    }

    public Transform GetByName(string strName)
    {
        foreach(Transform pt in m_terrain)
        {
            if (pt.name == strName)
                return pt;
        }
        foreach (Transform pt in m_wall)
        {
            if (pt.name == strName)
                return pt;
        }
        foreach (Transform pt in m_canyon)
        {
            if (pt.name == strName)
                return pt;
        }
        foreach (Transform pt in m_env)
        {
            if (pt.name == strName)
                return pt;
        }
        Debug.LogError("Cant find prefab by name <"+strName+">");
        return null;
    }
}
