/*
 * Keeps the player's save data as one XML string in PlayerPrefs under the key "save".
 * wboglobal.GData loads it lazily on first access; if the string is missing or cannot be read, it
 * builds defaults through GameData(true), which wipes PlayerPrefs and saves straight away. It then
 * stamps the current version number. Most GameData methods that change currencies or owned tanks
 * and dungeons write the whole object back through Save. Prices come from the StaticDb.Instance
 * tables, and a gold price takes priority over a silver one.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace dorveno {
    /// <summary>
    /// Hosts the static GData accessor together with the nested save, price and loader types.
    /// </summary>
    public class wboglobal : MonoBehaviour
    {

        /// <summary>
        /// Filled on the first GData read and reused by every later read.
        /// </summary>
        private static GameData instance;
        public static GameData GData
        {

            get
            {

                if (instance != null)
                    return instance;

                // LoadInstance returns null both when no save exists and when the save cannot be
                // parsed; either way the defaults constructor takes over.
                instance = GameDataLoader.LoadInstance();
                if (instance == null)
                    instance = new GameData(true);

                // This runs on every first load, whether the data came from PlayerPrefs or from
                // the defaults.
                instance.PostConvertVersion();

                return instance;
            }
        }

        /// <summary>
        /// An amount together with the currency it is paid in.
        /// </summary>
        public class Price
        {
            public int count;
            public ptype type;
            public Price(int _count, ptype pt)
            {
                count = _count;
                type = pt;
            }
        }

        [System.Serializable]
        public class TankUpgrade
        {
            public int dbid = 0;
            /// <summary>
            /// Entries made by increaseTankUpgrade take their level from its inc argument, so this
            /// default applies only to entries created some other way.
            /// </summary>
            public int upgradelevel = 1;    //stub level
        }

        [System.Serializable]
        public class WaveProgress
        {
            public int dbid = 0;
            public int wavesended = 0;
        }

        public class GameDataLoader
        {

            /// <summary>
            /// Returns the deserialized save, or null when the stored string is empty or reading it
            /// throws.
            /// </summary>
            public static GameData LoadInstance()
            {

                GameData obj = null;

                try
                {
                    string xmlBigStr = PlayerPrefs.GetString("save", string.Empty);
                    // PlayerPrefs gives the empty-string default when the key is absent, so a
                    // first run skips straight to returning null.
                    if (xmlBigStr.Length != 0)
                    {
                        XmlSerializer DESERIALIZER = new XmlSerializer(typeof(GameData));
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // With no resolver, the reader does not fetch external resources
                        // referenced from the XML.
                        settings.XmlResolver = null;
                        using (StringReader sr = new StringReader(xmlBigStr))
                        using (XmlReader xr = XmlReader.Create(sr, settings))
                        {
                            obj = (GameData)DESERIALIZER.Deserialize(xr);
                            return obj;
                        }
                    }
                }
                catch (System.Exception x)
                {
                    // Any exception is printed, and then null falls through to the caller, which
                    // builds fresh defaults.
                    print("TRY CATCH ERROR!!! In LoadInstance! " + x.Message);
                    // the unreadable save is kept beside the new one
                    File.WriteAllText(Path.Combine(Application.persistentDataPath, "save.bad.xml"), PlayerPrefs.GetString("save", string.Empty));
                }

                return null;
            }
        }

        /// <summary>
        ///  Класс для сохранения данных игры (настройки, апгрейды вичла, сокровища и т.д.)
        /// </summary>
        [System.Serializable]
        public class GameData
        {

            /// <summary>
            /// The version this code writes; it is compared with m_version, which comes from the
            /// save.
            /// </summary>
            static private int CODE_VERSION = 1;
            public int m_version = 1;

            // для игры кубики
            public int goldcube;
            // для игры бронзовые "медали"
            public int silvercoin;

            // Окружение/декорации
            public int m_AdditionalEnv = 0;

            #region Settings
            // Первый раза входа.
            public bool isafirstenter = true;
            // Время первого захода
            public System.DateTime firstentertime;
            // Управление
            public int m_ControlId = 0;
            // На каком уровне отрисовки.
            public int m_qualityLevel = 2;
            // 0 - выкл звука
            // 1 - вкл
            public int m_sound = 1;
            #endregion

            #region Especially for tank and dungeons
            //selected id = rule name (stub001 e.g various rules)
            public int selectedID = 0;
            //dbid from staticdata



            public int selectedDBID = 0;
            //selected dungeon
            public int selectedDungeonID = 0;
            public int selectedDungeonDBID = 0;//default first dungeon

            public int fbShare = -1;

            #endregion

            /// <summary>
            /// Owned tank ids. The Give and TryBuy methods check ownership first, so they never add
            /// the same id twice.
            /// </summary>
            public List<int> avaliableTanksDBID = new List<int>();
            public List<TankUpgrade> tankUpgrades = new List<TankUpgrade>();
            public List<WaveProgress> dungeonProgress = new List<WaveProgress>();
            public List<int> avaliableDungeonsDBID = new List<int>();

            //tank of the day
            public int achievedTankDBID = -1; // -1 if not

            //previous ids
            public int lastselectedDBID = -1;
            public int lastselectedID = -1;
            public int lastDungeonselectedDBID = -1;
            public int lastDungeonselectedID = -1;


            /// <summary>
            /// XmlSerializer needs this parameterless constructor. XML elements missing from a save
            /// keep the field initialiser values.
            /// </summary>
            public GameData()
            {
            }

            public GameData(bool bLoadDefault)
            {
                // Deletes the save file and then every PlayerPrefs key, not just "save".
                File.Delete(Application.persistentDataPath + "\\save.xml");
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();

                //default params
                goldcube = 0;
                // The first-run defaults are 0 gold and 0 silver, tanks 2, 3, 5 and 7, and dungeon
                // 2; clearData uses the same lists but 1500 gold and 2500 silver.
                silvercoin = 0;
                avaliableTanksDBID.Add(2);
                avaliableTanksDBID.Add(3);
                avaliableTanksDBID.Add(5);
                avaliableTanksDBID.Add(7);
                avaliableDungeonsDBID.Add(2);
                // Writing the defaults at once means the next launch loads them instead of
                // rebuilding them.
                Save(); 
            } //end GameData DEF;

            /// <summary>
            /// Only the version number is updated, and no fields are converted. Nothing is saved
            /// here, so the new number is persisted by the next Save.
            /// </summary>
            public void PostConvertVersion()
            {
                // Если версия сэйва не равна CODE_VERSION, то устанавливаем текущую версию.
                if (CODE_VERSION != m_version)
                {
                    m_version = CODE_VERSION;
                }
            }

            /// <summary>
            /// Serializes the whole object into the PlayerPrefs "save" key that LoadInstance reads,
            /// and flushes it to disk.
            /// </summary>
            public void Save()
            {
                try
                {
                    XmlSerializer Serializer = new XmlSerializer(typeof(GameData));
                    string xmlBigStr = string.Empty;
                    using (StringWriter sw = new StringWriter())
                    {
                        Serializer.Serialize(sw, this);
                        xmlBigStr = sw.ToString();
                    }

                    PlayerPrefs.SetString("save", xmlBigStr);
                    PlayerPrefs.Save();

                }
                catch (System.Exception x)
                {
                    // A failure is only printed, so the in-memory state keeps the change while the
                    // stored copy stays as it was.
                    print("TRY CATCH ERROR!!! In Save 2!");
                }
            }

            /// <summary>
            /// Resets owned items, upgrades, progress and currencies, clears all PlayerPrefs and
            /// saves. Selection, settings and version fields keep their current values. It always
            /// returns true.
            /// </summary>
            public bool clearData()
            {
                File.Delete(Application.persistentDataPath + "\\save.xml");
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();

                //default params

                avaliableTanksDBID.Clear();
                avaliableDungeonsDBID.Clear();
                tankUpgrades.Clear();
                dungeonProgress.Clear();

                // Unlike the first-run constructor, a reset starts with 1500 gold and 2500 silver.
                goldcube = 1500;
                silvercoin = 2500;
                //by default
                avaliableTanksDBID.Add(2);
                avaliableTanksDBID.Add(3);
                avaliableTanksDBID.Add(5);
                avaliableTanksDBID.Add(7);
                avaliableDungeonsDBID.Add(2);
                               

                Save();
                return true;
            }

            /// <summary>
            /// Logs the owned ids comma-separated, for example "Player tanks: 2, 3, 5, 7"; an empty
            /// list logs just the prefix.
            /// </summary>
            public void debugtanks()
            {
                string sOut = string.Empty;
                int i = 0;
                foreach (int id in avaliableTanksDBID)
                {
                    if (i == 0)
                        sOut += id;
                    else
                        sOut += ", " + id;
                    i++;
                }
                Debug.Log("Player tanks: " + sOut);
            }

            /// <summary>
            /// Checks ownership of selectedDBID with a linear search.
            /// </summary>
            public bool IsPlayerHaveTank()
            {
                foreach (int id in avaliableTanksDBID)
                    if (id == selectedDBID)
                        return true;
                return false;
            }

            public bool IsPlayerHaveTank(int dbid)
            {
                foreach (int id in avaliableTanksDBID)
                    if (id == dbid)
                        return true;
                return false;
            }

            public bool IsPlayerHaveDungeon()
            {
                foreach (int id in avaliableDungeonsDBID)
                    if (id == selectedDungeonDBID)
                        return true;
                return false;
            }

            public bool IsPlayerHaveDungeon(int dbid)
            {
                foreach (int id in avaliableDungeonsDBID)
                    if (id == dbid)
                        return true;
                return false;
            }

            //common add resource gold cubs or silver coins
            public void AddGoldCubes(int gold)
            {
                // Nothing limits the amount; a negative value lowers the balance. Each call saves
                // at once.
                goldcube += gold;
                Save();
            }
            public void AddSilverCoins(int silver)
            {
                silvercoin += silver;
                Save();
            }

            /// <summary>
            /// There is no lower bound, so the balance can go negative; isEnoughGoldCubes is the
            /// check to call first.
            /// </summary>
            public void RemoveGoldCubes(int gold)
            {
                goldcube -= gold;
                Save();
            }
            public void RemoveSilverCoins(int silver)
            {
                silvercoin -= silver;
                Save();
            }

            /// <summary>
            /// An exact balance counts as enough: 100 gold is enough for a cost of 100.
            /// </summary>
            public bool isEnoughGoldCubes(int count)
            {
                if (goldcube >= count)
                    return true;
                else return false;
            }
            public bool isEnoughSilverCoins(int count)
            {
                if (silvercoin >= count)
                    return true;
                else return false;
            }
            

            /// <summary>
            /// Grants the selected tank for free; returns false if it is already owned and true
            /// after adding and saving.
            /// </summary>
            public bool GiveTank()
            {
                if (IsPlayerHaveTank())
                    return false;

                avaliableTanksDBID.Add(selectedDBID);

                Save();
                return true;
            }

            public bool GiveTank(int dbid)
            {
                if (IsPlayerHaveTank(dbid))
                    return false;

                avaliableTanksDBID.Add(dbid);

                Save();
                return true;
            }

            public bool GiveDungeon()
            {
                if (IsPlayerHaveDungeon())
                    return false;

                avaliableDungeonsDBID.Add(selectedDungeonDBID);

                Save();
                return true;
            }

            public bool GiveDungeon(int dbid)
            {
                if (IsPlayerHaveDungeon(dbid))
                    return false;

                avaliableDungeonsDBID.Add(dbid);

                Save();
                return true;
            }


            //try to buy tank for selected tank dbid
            public bool TryBuyTank()
            {
                // An owned tank returns true with no charge. For example, with a tank priced 0
                // gold and 300 silver and 250 silver in hand, the silver branch is taken and 250 <
                // 300 gives false.
                if (IsPlayerHaveTank()) return true; //yes

                Price nprice = GetTankPrice();
                if (nprice.type.Equals(ptype.GOLDCUBE))
                {
                    if (goldcube >= nprice.count) //yes can buy by gold
                    {
                        avaliableTanksDBID.Add(selectedDBID);
                        // RemoveGoldCubes already saves, so this purchase writes the save twice.
                        RemoveGoldCubes(nprice.count);
                        Save();
                        return true;
                    }
                }
                else
                {
                    if (silvercoin >= nprice.count)
                    {
                        avaliableTanksDBID.Add(selectedDBID);
                        RemoveSilverCoins(nprice.count);
                        Save();
                        return true;
                    }
                }
                return false;
            } //end try buy;

            //try to buy tank for selected tank dbid
            public bool TryBuyTank(int dbid)
            {
                // Same flow for an explicit id. An id missing from the vehicle table is priced 0
                // in silver, so it is granted whenever silvercoin is not negative.
                if (IsPlayerHaveTank(dbid)) return true; //yes

                Price nprice = GetTankPrice(dbid);
                if (nprice.type.Equals(ptype.GOLDCUBE))
                {
                    if (goldcube >= nprice.count) //yes can buy by gold
                    {
                        avaliableTanksDBID.Add(dbid);
                        RemoveGoldCubes(nprice.count);
                        Save();
                        return true;
                    }
                }
                else
                {
                    if (silvercoin >= nprice.count)
                    {
                        avaliableTanksDBID.Add(dbid);
                        RemoveSilverCoins(nprice.count);
                        Save();
                        return true;
                    }
                }
                return false;
            } //end try buy;

            //try to buy dungeon for selected dungeon dbid
            public bool TryBuyDungeon()
            {
                // Same purchase flow as TryBuyTank, applied to selectedDungeonDBID and the dungeon
                // list.
                if (IsPlayerHaveDungeon()) return true; //yes

                Price nprice = GetDungeonPrice();
                if (nprice.type.Equals(ptype.GOLDCUBE))
                {
                    if (goldcube >= nprice.count) //yes can buy by gold
                    {
                        avaliableDungeonsDBID.Add(selectedDungeonDBID);
                        RemoveGoldCubes(nprice.count);
                        Save();
                        return true;
                    }
                }
                else
                {
                    if (silvercoin >= nprice.count)
                    {
                        avaliableDungeonsDBID.Add(selectedDungeonDBID);
                        RemoveSilverCoins(nprice.count);
                        Save();
                        return true;
                    }
                }
                return false;
            } //end try buy;

            //try to buy dungeon for selected dungeon dbid
            public bool TryBuyDungeon(int dbid)
            {
                // Same purchase flow for an explicit dungeon id; an id missing from the table
                // costs 0 silver.
                if (IsPlayerHaveDungeon(dbid)) return true; //yes

                Price nprice = GetDungeonPrice(dbid);
                if (nprice.type.Equals(ptype.GOLDCUBE))
                {
                    if (goldcube >= nprice.count) //yes can buy by gold
                    {
                        avaliableDungeonsDBID.Add(dbid);
                        RemoveGoldCubes(nprice.count);
                        Save();
                        return true;
                    }
                }
                else
                {
                    if (silvercoin >= nprice.count)
                    {
                        avaliableDungeonsDBID.Add(dbid);
                        RemoveSilverCoins(nprice.count);
                        Save();
                        return true;
                    }
                }
                return false;
            } //end try buy;

            /// <summary>
            /// Takes the first vehicle entry whose id matches selectedDBID. A positive gold price
            /// wins, then a positive silver price, else 0 silver: gold 0 and silver 400 gives
            /// Price(400, SILVERCOIN).
            /// </summary>
            public Price GetTankPrice()
            {
                foreach (var item in StaticDb.Instance.vehicle)
                    if (item.Value.id.Value == selectedDBID)
                    {
                        if (item.Value.price_goldcube.Value > 0)
                            return new Price(item.Value.price_goldcube.Value, ptype.GOLDCUBE);
                        if (item.Value.price_silvercoin.Value > 0)
                            return new Price(item.Value.price_silvercoin.Value, ptype.SILVERCOIN);
                        return new Price(0, ptype.SILVERCOIN);
                    }
                return new Price(0, ptype.SILVERCOIN);
            }

            /// <summary>
            /// Same rule as GetTankPrice, applied to the given dbid; no match also gives 0 silver.
            /// </summary>
            public Price GetTankPrice(int dbid)
            {
                foreach (var item in StaticDb.Instance.vehicle)
                    if (item.Value.id.Value == dbid)
                    {
                        if (item.Value.price_goldcube.Value > 0)
                            return new Price(item.Value.price_goldcube.Value, ptype.GOLDCUBE);
                        if (item.Value.price_silvercoin.Value > 0)
                            return new Price(item.Value.price_silvercoin.Value, ptype.SILVERCOIN);
                        return new Price(0, ptype.SILVERCOIN);
                    }
                return new Price(0, ptype.SILVERCOIN);
            }

            /// <summary>
            /// Same price rule applied to the dungeon table for selectedDungeonDBID.
            /// </summary>
            public Price GetDungeonPrice()
            {
                foreach (var item in StaticDb.Instance.dungeon)
                    if (item.Value.id.Value == selectedDungeonDBID)
                    {
                        if (item.Value.price_goldcube.Value > 0)
                            return new Price(item.Value.price_goldcube.Value, ptype.GOLDCUBE);
                        if (item.Value.price_silvercoin.Value > 0)
                            return new Price(item.Value.price_silvercoin.Value, ptype.SILVERCOIN);
                        return new Price(0, ptype.SILVERCOIN);
                    }
                return new Price(0, ptype.SILVERCOIN);
            }

            /// <summary>
            /// Same dungeon price rule for an explicit id; an unknown id costs 0 silver.
            /// </summary>
            public Price GetDungeonPrice(int dbid)
            {
                foreach (var item in StaticDb.Instance.dungeon)
                    if (item.Value.id.Value == dbid)
                    {
                        if (item.Value.price_goldcube.Value > 0)
                            return new Price(item.Value.price_goldcube.Value, ptype.GOLDCUBE);
                        if (item.Value.price_silvercoin.Value > 0)
                            return new Price(item.Value.price_silvercoin.Value, ptype.SILVERCOIN);
                        return new Price(0, ptype.SILVERCOIN);
                    }
                return new Price(0, ptype.SILVERCOIN);
            }


            /// <summary>
            /// Unowned tanks are ignored. The change is not saved here, so a caller must call Save
            /// to keep it.
            /// </summary>
            public void increaseTankUpgrade(int tankDBID, int inc = 1)
            {
                if (!IsPlayerHaveTank(tankDBID)) return;
                foreach (var item in tankUpgrades)
                    if (item.dbid == tankDBID)
                    {
                        item.upgradelevel += inc;
                        return;
                    }
                // The first increase creates the entry at level inc, so two calls with inc = 1
                // give levels 1 and then 2.
                tankUpgrades.Add(new TankUpgrade { dbid = tankDBID, upgradelevel = inc });
            }

            /// <summary>
            /// Returns 0 both for unowned tanks and for owned tanks that were never upgraded.
            /// </summary>
            public int getTankUpgrade(int tankDBID)
            {
                if (!IsPlayerHaveTank(tankDBID)) return 0;

                foreach (var item in tankUpgrades)
                    if (item.dbid == tankDBID)
                        return item.upgradelevel;
                return 0;
            }

            /// <summary>
            /// Overwrites the stored value or appends a new entry. There is no ownership check and
            /// no Save.
            /// </summary>
            public void setDungeonProgress(int dungeonDBID, int progress)
            {
                foreach (var item in dungeonProgress)
                    if (item.dbid == dungeonDBID)
                    {
                        item.wavesended = progress;
                        return;
                    }
                dungeonProgress.Add(new WaveProgress { dbid = dungeonDBID, wavesended = progress });
            }

            /// <summary>
            /// Returns 0 for a dungeon with no recorded progress.
            /// </summary>
            public int getDungeonProgress(int dungeonDBID)
            {
                foreach (var item in dungeonProgress)
                    if (item.dbid == dungeonDBID)
                        return item.wavesended;
                return 0;
            }


            /// <summary>
            /// Formats a count of seconds as [h:]m:ss. For example, 3725 gives 1:02:05, 75 gives
            /// 1:15, and 5 gives 0:05.
            /// </summary>
            public string Time2Str(int iTime)
            {
                int sec = 0;
                int min = 0;
                int hh = 0;
                int iTemp = iTime;
                if (iTemp >= 3600)
                {
                    hh = iTemp / 3600;
                    iTemp = iTemp % 3600;
                }
                if (iTemp >= 60)
                {
                    min = iTemp / 60;
                    iTemp = iTemp % 60;
                }
                sec = iTemp;
                //build
                string sOutS = string.Empty;
                if (hh > 0) sOutS = hh.ToString() + ":";

                // Minutes get a leading zero only when an hour part comes before them.
                if (min < 10 && hh > 0)
                    sOutS = sOutS + "0" + min.ToString() + ":";
                else
                    sOutS = sOutS + min.ToString() + ":";

                // Both sub-10 branches add the zero, so seconds always show two digits.
                if (sec < 10 && (min > 0 || hh > 0))
                    sOutS = sOutS + "0" + sec.ToString();
                else if (sec < 10)
                    sOutS = sOutS + "0" + sec.ToString();
                else
                    sOutS += sec.ToString();

                return sOutS;
            } //end time2str;
        };

        /// <summary>
        /// The currency a Price is paid in; TryBuy checks for GOLDCUBE and treats any other value
        /// as silver.
        /// </summary>
        public enum ptype
        {
            GOLDCUBE,
            SILVERCOIN
        };
    }//end wboglobal
}//end namespace
