/*
 * Row type read by CSV2Class in PatternItemDataManager and converted to typed fields by
 * PatternItemData.
 */
using System;
using UnityEngine;

namespace tangent.tomrun.data
{
    public class PatternItemDataCSV : CSV2ClassBase
    {
        public string PatternName { get; private set; }
        public string Type { get; private set; }
        public string PrefabName { get; private set; }
        public float posY { get; private set; }
    }
}
