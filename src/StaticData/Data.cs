/*
 * Holds static data tables as public dictionaries keyed by long id, one per record type, plus a
 * list of bot names; every collection starts empty.
 */
using System.Collections.Generic;

namespace StaticData
{
	public partial class Data
	{
		public Dictionary<long, bullet> bullet = new Dictionary<long, bullet>();

		public Dictionary<long, bullet_type> bullet_type = new Dictionary<long, bullet_type>();

		public Dictionary<long, dungeon> dungeon = new Dictionary<long, dungeon>();

		public Dictionary<long, interactor> interactor = new Dictionary<long, interactor>();

		public Dictionary<long, prices> prices = new Dictionary<long, prices>();

		public Dictionary<long, text> text = new Dictionary<long, text>();

		/// <summary>
		/// Unlike the other tables, this is a list with no ids, so duplicate names are kept and
		/// entries are found by position.
		/// </summary>
		public List<string> botNames = new List<string>();

		public Dictionary<long, vehicle> vehicle = new Dictionary<long, vehicle>();

		public Dictionary<long, waves> waves = new Dictionary<long, waves>();

		public Dictionary<long, weapon> weapon = new Dictionary<long, weapon>();

		public Dictionary<long, weapon_type> weapon_type = new Dictionary<long, weapon_type>();
	}
}
