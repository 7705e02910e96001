/*
 * Adds a button for each dungeon entry with show_in_game above zero, numbered among the shown
 * entries only; a click, or a match with the saved position at start, stores the position and the
 * database id as the selection that TryBuySelected then buys.
 */
using UnityEngine;
using UnityEngine.UI;
using dorveno;

namespace wbodungeonlist
{
	public class dungeonlist : MonoBehaviour
	{
		public Transform go_content;
		public Transform pb_dungeonitem;

		void Start()
		{
			int idx = 0;
			foreach (var table in StaticDb.Instance.dungeon)
			  if (table.Value.show_in_game.Value > 0)
			  {
				Transform clone = Instantiate(pb_dungeonitem);
				clone.SetParent(go_content, false);
				clone.GetComponentInChildren<Text>().text = table.Value.name.Value;

				// A copy for each entry, so each click handler keeps its own position rather than
				// the final value of idx.
				int id = idx;
				int dbid = table.Value.id.Value;
				clone.GetComponent<Button>().onClick.AddListener(() => OnSelect(id, dbid));
				if (id == wboglobal.GData.selectedDungeonID)
					OnSelect(id, dbid);

				idx++;
			  }
		}

		void OnSelect(int id, int dbid)
		{
			wboglobal.GData.selectedDungeonID = id;
			wboglobal.GData.selectedDungeonDBID = dbid;
		}

		//покупка выбранного подземелья, если она возможна
		public void TryBuySelected()
		{
			if (wboglobal.GData.TryBuyDungeon())
			{
				FindObjectOfType<scene_dungeonselector>().showbtnBattle();
			}
		}
	}
}
