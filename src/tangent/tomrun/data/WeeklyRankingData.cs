/*
 * Holds one weekly ranking row and the string-typed shapes of ranking data as exchanged in JSON.
 * The row type builds itself from a JSON row by parsing its numeric strings.
 */
using System.Collections.Generic;

using tangent.tomrun.data;

namespace tangent.tomrun.data
{
    public class WeeklyRankingData
    {
        private int m_nCharacterID;
        private string m_strName;
        private long m_lScore;

        public WeeklyRankingData(int nCharacterID, string strName, long lScore)
        {
            m_nCharacterID = nCharacterID;
            m_strName = strName;
            m_lScore = lScore;
        }
        public WeeklyRankingData(WeeklyRankingDataFromJson objDataFromJson)
        {
            // int.Parse and long.Parse throw on null, non-numeric or out-of-range text, so a
            // malformed row fails construction instead of yielding zeros.
            m_nCharacterID = int.Parse(objDataFromJson.CharacterID);
            m_strName = objDataFromJson.Name;
            m_lScore = long.Parse(objDataFromJson.Score);
        }

        public int CharacterID
        {
            get { return m_nCharacterID; }
        }

        public string Name
        {
            get { return m_strName; }
        }

        public long Score
        {
            get { return m_lScore; }
        }
    }

    public class RegisterScoreResult
    {
        public string DeviceID;
        public string DeviceKey;
        public string Score;
    }

    /// <summary>
    /// Every numeric value here stays a string; nothing in these types converts PreviousRanking or
    /// the reward fields.
    /// </summary>
    public class WeeklyRankingInfoFromJson
    {
        public WeeklyRankingDataFromJson MyRankingInfo;
        public string PreviousRanking;
        public string RewardItemID;
        public string RewardItemCount;
        public List<WeeklyRankingDataFromJson> FriendRankingInfoList;
    }

    public class WeeklyRankingDataFromJson
    {
        public string CharacterID;
        public string Name;
        public string Score;
    }
}
