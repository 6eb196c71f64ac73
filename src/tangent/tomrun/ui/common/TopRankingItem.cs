/*
 * Fills one leaderboard row's rank, character name and score texts; the score is formatted with
 * digit grouping.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.common
{
    public class TopRankingItem : MonoBehaviour
    {
        public Text i_txtRank;
        public Text i_txtCharacter;
        public Text i_txtScore;

        public void SetData(int nRank, string strCharacter, int nScore)
        {
            i_txtRank.text = nRank.ToString();
            i_txtCharacter.text = strCharacter;
            // N0 adds group separators and no decimals, for example 1,234,567 in the current
            // culture.
            i_txtScore.text = string.Format("{0:N0}", nScore);
        }
    }
}
