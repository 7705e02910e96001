/*
 * Holds one static data set, built and initialised by the static constructor before first use, and
 * exposes it through Instance.
 */
using UnityEngine;

public class StaticDb {

    private static StaticData.Data m_data;

    public StaticDb() {

    }
    
	static StaticDb() {
        m_data = new StaticData.Data();
        m_data.Init();
	}

	public static StaticData.Data Instance {
        get {
            return m_data;
        }
	}
} //public static class StaticDb 
