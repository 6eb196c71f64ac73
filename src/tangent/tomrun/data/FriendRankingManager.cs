/*
 * Empty class with only a default constructor.
 */
using UnityEngine;

namespace tangent.tomrun.data
{
	public class FriendRankingManager
	{
		public FriendRankingManager()
		{
		}//
	}//class
}//namespace
