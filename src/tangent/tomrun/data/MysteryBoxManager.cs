/*
 * Queues earned mystery boxes and opens them: PushMysteryBox stacks a box type, and PopMysteryBox
 * takes the most recently pushed one, draws a reward from the random box lottery in
 * MysteryBoxDataManager, adds it to the Inventory and reports the opening to UserTaskManager. It
 * also defines the box type enums whose names and values drive that lottery, and the reward holder
 * it returns.
 */
using System.Collections.Generic;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	public class MysteryBoxManager
	{
		/// <summary>
		/// Names pick the Weight_&lt;NAME&gt; property for each type and values index the lottery's
		/// weight totals, so values stay 0, 1, ... without gaps.
		/// </summary>
		public enum MysteryBoxType
		{
			COMMON = 0,
			AD,
		}

		public enum SuperMysteryBoxType
		{
			COMMON = 0,
		}

		public class MysteryBoxReward
		{
			private ITEM_PREDEFINED_ID m_eItemID;
			private int m_nItemCount;

			public MysteryBoxReward(ITEM_PREDEFINED_ID _eItemID, int _nItemCount)
			{
				m_eItemID = _eItemID;
				m_nItemCount = _nItemCount;
			}

			public ITEM_PREDEFINED_ID ItemID { get { return m_eItemID; } }
			public int ItemCount { get { return m_nItemCount; } }
		}

		#region singleton
		private static MysteryBoxManager s_objSingleton;

		private Stack<MysteryBoxType> m_stackMysteryBoxType;	// ÎØπÏä§ÌÑ∞Î¶¨Î∞ïÏä§ Ïò§Ìîà Ïä§ÌÉù

		private MysteryBoxManager()
		{
			m_stackMysteryBoxType = new Stack<MysteryBoxType>();
		}

		public static MysteryBoxManager Instance
		{
			get
			{
				if (s_objSingleton == null)
				{
					s_objSingleton = new MysteryBoxManager();
				}

				return s_objSingleton;
			}
		}
		#endregion

		#region public
		public void PushMysteryBox(MysteryBoxType eType)
		{
			UnityEngine.Debug.Log("MysteryBoxManager_PushMysteryBox=================");
			m_stackMysteryBoxType.Push(eType);
		}

		/// <summary>
		/// ÎØπÏä§ÌÑ∞Î¶¨Î∞ïÏä§ Í∞ØÏàò Î¶¨ÌÑ¥
		/// </summary>
		/// <returns></returns>
		public MysteryBoxReward PopMysteryBox()
		{
			MysteryBoxReward result = null;

			// An empty stack returns null and changes nothing.
			if (m_stackMysteryBoxType.Count > 0)
			{
				result = MysteryBoxDataManager.Instance.PickReward(ITEM_PREDEFINED_ID.T_RANDOM_BOX, (int)m_stackMysteryBoxType.Pop());

				Inventory.Instance.AddItem(result.ItemID, result.ItemCount);

                //20180711 ÏïÑÏù¥Ïä§Î∞ïÏä§ Ïò§Ìîà
                UserTaskManager.Instance.OnOpenRandomBox();
            }

			return result;
		}
		#endregion
	}
}
