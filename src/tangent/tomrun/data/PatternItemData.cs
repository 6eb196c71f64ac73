/*
 * Converts one pattern CSV row into typed values; the Type text must exactly match a
 * TomInGameObject.TYPE member name, or Enum.Parse throws.
 */
using System;


namespace tangent.tomrun.data
{
    public class PatternItemData
    {
        public string patternName;
        public TomInGameObject.TYPE type;
        public string prefabName;
        public float posY;

        public PatternItemData(PatternItemDataCSV csvInfo)
        {
            patternName = csvInfo.PatternName;
            type = (TomInGameObject.TYPE)Enum.Parse(typeof(TomInGameObject.TYPE), csvInfo.Type);
            prefabName = csvInfo.PrefabName;
            posY = csvInfo.posY;
        }

    }
}
