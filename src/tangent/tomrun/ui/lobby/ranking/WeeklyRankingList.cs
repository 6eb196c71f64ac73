/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.ranking
{
	public class WeeklyRankingList : MonoBehaviour
	{
	}
}
