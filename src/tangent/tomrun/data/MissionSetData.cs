/*
 * Row classes that CSV2Class fills from the mission and mission set CSV sheets, one object per
 * row. The setters are private, so values come only from parsing. MissionSet converts the raw
 * string RewardItemID into an item ID.
 */
namespace tangent.tomrun.data
{
    /// <summary>
    /// Event type, target item list, reset event type and skip type are kept as raw strings.
    /// </summary>
    public class MissionData : CSV2ClassBase
    {
        public int SetIndex { get; private set; }
        public int Index { get; private set; }
        public string EventType { get; private set; }
        public string TargetItemIDList { get; private set; }
        public string ResetEventType { get; private set; }
        public long CompleteCount { get; private set; }
        public int SkipPrice { get; private set; }
        public string SkipType { get; private set; }
    }

    public class MissionSetData : CSV2ClassBase
    {
        public int SetIndex { get; private set; }
        public string RewardItemID { get; private set; }
        public int RewardItemCount { get; private set; }
        /// <summary>
        /// Stored as int here but widened to long in MissionSet.
        /// </summary>
        public int RewardKeyCount { get; private set; }
        public int RoundBase { get; private set; }
    }
}
