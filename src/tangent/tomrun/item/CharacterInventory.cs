/*
 * Tracks which costumes the player owns for each character. It keeps a map from character ID to a
 * set of costume IDs in memory and stores that map as JSON through a PlayerPrefsString under the
 * key "CharacterList". The lazily created singleton loads the stored JSON on construction by
 * replaying AddCostume without saving or notifying. Later AddCostume calls rewrite the whole JSON,
 * report progress to UserTaskManager and raise the static obtain event. DataClear drops the
 * singleton and both static event lists, so the next Instance access rebuilds everything from the
 * stored value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using tangent.tomrun.data;

namespace tangent.tomrun.item
{
    public class CharacterInventory
    {
        /// <summary>
        /// Created on first Instance access and set back to null by DataClear.
        /// </summary>
        private static CharacterInventory s_objSingleton = null;

        /// <summary>
        /// bReadd is not interpreted here; AddCostume passes its caller's value straight through to
        /// subscribers.
        /// </summary>
        public delegate void ON_OBTAIN_COSTUME(int nCharacterID, int nCostumeID, bool bReadd);
        public delegate void ON_LOSE_COSTUME(int nCharacterID, int nCostumeID);
        public static event ON_OBTAIN_COSTUME Event_OnObtainCostume;
        public static event ON_LOSE_COSTUME Event_OnLoseCostume;

        /// <summary>
        /// Holds the JSON form of m_characterCostumeList and is assigned in the constructor.
        /// AddCostume with bAddNew true writes to it, so it must exist before any such call.
        /// </summary>
        private PlayerPrefsString m_ppstrCharacterList;

        /// <summary>
        /// Character ID to owned costume IDs. Removing a character's last costume through
        /// LoseCostume leaves its key with an empty set, so HasCharacter still returns true for it.
        /// </summary>
        Dictionary<int, HashSet<int>> m_characterCostumeList = new Dictionary<int, HashSet<int>>();

        /// <summary>
        /// Deserialization target for the stored JSON. Its property names must match the names
        /// written by CreateCharacterListJsonString for JsonMapper to fill them.
        /// </summary>
        public class CharacterItemListJsonObj
        {
            public List<CharacterItemJsonObj>   CharacterList { get; set; }
        }

        public class CharacterItemJsonObj
        {
            public int          ID { get; set; }
            public List<int>    CostumeList { get; set; }
        }

        /// <summary>
        /// Order matters here. The default entry is added first so the default JSON can be built
        /// from it. Only then is the pref created, and the stored value is loaded on top.
        /// </summary>
        public CharacterInventory()
        {
            // bAddNew is false because m_ppstrCharacterList is still null at this point. This
            // entry stays owned even if the stored JSON does not list it.
            AddCostume(0/*first Chr*/, 0/*casual*/, false, false);
            // With only the entry above, this yields
            // {"CharacterList":[{"ID":0,"CostumeList":[0]}]}, which becomes the pref's value when
            // nothing is stored yet.
            String dummyCharacterListJson = CreateCharacterListJsonString();
            m_ppstrCharacterList = PlayerPrefsString.Create("CharacterList", dummyCharacterListJson);

            // Re-adding character 0 costume 0 from the stored JSON is harmless because the costume
            // sets ignore duplicates.
            LoadFromPlayerPrefs();
        }

        public static CharacterInventory Instance
        {
            get
            {
                if (s_objSingleton == null)
                {
                    s_objSingleton = new CharacterInventory();
                }

                return s_objSingleton;
            }
        }

        /// <summary>
        /// Clears the static events as well, so every subscriber has to subscribe again after the
        /// next Instance access.
        /// </summary>
        public void DataClear()
        {
            Event_OnObtainCostume = null;           
            Event_OnLoseCostume = null;
            s_objSingleton = null;
        }

        public bool HasCharacter(int _idCharacter)
        {
            return m_characterCostumeList.ContainsKey(_idCharacter);
        }

        /// <summary>
        /// Returns false for an unknown character instead of throwing.
        /// </summary>
        public bool HasCostume(int _idCharacter, int _idCostume)
        {
            bool bRet = false;

            if(HasCharacter(_idCharacter) == true)
            {
                bRet = m_characterCostumeList[_idCharacter].Contains(_idCostume);
            }

            return bRet;
        }

        /// <summary>
        /// The order follows the dictionary's enumeration, not ID order.
        /// </summary>
        public int[] GetCharacterIDList()
        {
            int[] retArray = new int[m_characterCostumeList.Keys.Count];
            m_characterCostumeList.Keys.CopyTo(retArray, 0);

            return retArray;
        }

        /// <summary>
        /// Returns null, not an empty array, when the character is not owned.
        /// </summary>
        public int[] GetCostumeIDList(int _idCharacter)
        {
            int[] retArray = null;
            if(HasCharacter(_idCharacter) == true)
            {
                var costumeSet = m_characterCostumeList[_idCharacter];
                retArray = new int[costumeSet.Count];
                costumeSet.CopyTo(retArray);
            }

            return retArray;
        }

        /// <summary>
        /// With bAddNew false (constructor and load), only memory changes. Otherwise the full JSON
        /// is rewritten, task progress is reported and Event_OnObtainCostume fires.
        /// </summary>
        public void AddCostume(int _idCharacter, int _idCostume, bool bAddNew = true, bool bReadd = false)
        {
            HashSet<int> costumeList = null;

            var bExistchar = HasCharacter(_idCharacter);
            if( bExistchar )
            {
                costumeList = m_characterCostumeList[_idCharacter];
                // Adding a costume already in the set leaves it unchanged, but the save, task
                // report and event below still run when bAddNew is true.
                costumeList.Add(_idCostume);     
            }
            else
            {
                costumeList = new HashSet<int>();
                costumeList.Add(_idCostume);
                m_characterCostumeList[_idCharacter] = costumeList;
            }

            if(bAddNew == true)
            {
                m_ppstrCharacterList.SetValue(CreateCharacterListJsonString());

                // bExistchar was taken before the insert, so a first costume for a new character
                // is reported as a new character.
                NotifyObtainCostumeCount(bExistchar);

                // Event Raised
                if (Event_OnObtainCostume != null) Event_OnObtainCostume(_idCharacter, _idCostume, bReadd);
            }
        }

        /// <summary>
        /// For a character that already existed, one costume is reported. For a new character, the
        /// total costume count across all characters is passed, after the insert. For example, with
        /// {0:{0,1}} and a new character 5 with costume 0, the count is 3.
        /// </summary>
        private void NotifyObtainCostumeCount(bool bExistchar)
        {
            if (bExistchar)
            {
                // Task Check Obtain Costume
                UserTaskManager.Instance.OnObtainCostume(1);
            }
            else
            {
                int costumeCount = 0;
                foreach (HashSet<int> costumeSet in m_characterCostumeList.Values)
                {
                    costumeCount += costumeSet.Count;
                }
                // Task Check Obtain Costume
                UserTaskManager.Instance.OnObtainCharacter(costumeCount);
            }
        }

        /// <summary>
        /// The character must already be in the map; otherwise the dictionary indexer throws
        /// KeyNotFoundException. Removing a costume that is not in the set is a no-op, but the
        /// event still fires.
        /// </summary>
        public void LoseCostume(int nCharacterID, int nCostumeID)
        {
            HashSet<int> costumeList = m_characterCostumeList[nCharacterID];

            costumeList.Remove(nCostumeID);

            if (Event_OnLoseCostume != null) Event_OnLoseCostume(nCharacterID, nCostumeID);
        }

        /// <summary>
        /// Each stored pair goes through AddCostume with bAddNew false, so loading triggers no
        /// save, task report or event.
        /// </summary>
        private void LoadFromPlayerPrefs()
        {
            String refItemListPrefValue = m_ppstrCharacterList.Value;
            CharacterItemListJsonObj itemList = JsonMapper.ToObject<CharacterItemListJsonObj>(refItemListPrefValue);

            foreach(CharacterItemJsonObj characterItem in itemList.CharacterList)
            {
                foreach(int nCostumeID in characterItem.CostumeList)
                {
                    AddCostume(characterItem.ID, nCostumeID, false);
                }
            }
        }

        /// <summary>
        /// Writes the shape read by CharacterItemListJsonObj, for example
        /// {"CharacterList":[{"ID":0,"CostumeList":[0,2]},{"ID":3,"CostumeList":[1]}]}. The order
        /// of characters and costumes follows dictionary and set enumeration.
        /// </summary>
        private String CreateCharacterListJsonString()
        {
            StringBuilder sb = new StringBuilder();

            JsonWriter writer = new JsonWriter(sb);
            writer.WriteObjectStart();
            {
                // [characterlist]
                writer.WritePropertyName("CharacterList");
                writer.WriteArrayStart();

                foreach (int idCharacter in m_characterCostumeList.Keys)
                {
                    writer.WriteObjectStart();
                    writer.WritePropertyName("ID");
                    writer.Write(idCharacter);

                    // innerItem.Costume
                    writer.WritePropertyName("CostumeList");
                    writer.WriteArrayStart();
                    {
                        var currHash = m_characterCostumeList[idCharacter];
                        foreach (int idCostume in currHash)
                        {
                            writer.Write(idCostume);
                        }
                    }
                    writer.WriteArrayEnd();

                    // innerItem close
                    writer.WriteObjectEnd();
                }

                // [characterlist] Close
                writer.WriteArrayEnd();
            }
            writer.WriteObjectEnd();

            return sb.ToString();
        }
    }
}
