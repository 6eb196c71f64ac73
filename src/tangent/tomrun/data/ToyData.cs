/*
 * Maps one toy CSV row, whose ID column is text, to a ToyData holding the parsed item ID and the
 * game-model prefab name. An ID naming no ITEM_PREDEFINED_ID member makes the constructor throw.
 */
using System;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
    public class ToyData
    {
        public ITEM_PREDEFINED_ID ToyID;
        public string PrefabName;

        public ToyData( ToyDataFormCSV csvinfo )
        {
            this.ToyID = (ITEM_PREDEFINED_ID)Enum.Parse(typeof(ITEM_PREDEFINED_ID), csvinfo.ToyID) ;
            this.PrefabName = csvinfo.PrefabGameModelFile;
        }
    }

    public class ToyDataFormCSV : CSV2ClassBase
    {
        public string ToyID
        {
            get;
            private set;
        }

        public string PrefabGameModelFile
        {
            get;
            private set;
        }
    }
}
