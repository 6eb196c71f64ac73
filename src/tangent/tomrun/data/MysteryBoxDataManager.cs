/*
 * Builds weighted reward tables for the random box and super random box items and draws rewards
 * from them. SetData turns item rows into a MysteryBoxLottery keyed by box ID, reading each row's
 * weight per box type through reflection, and PickReward rolls against that lottery. For each type
 * the lottery stores running weight totals, so one random number picks a row and the row's count
 * range then picks the quantity.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using tangent.tomrun.item;



namespace tangent.tomrun.data
{
	/// <summary>
	/// ÎØπÏä§ÌÑ∞Î¶¨Î∞ïÏä§ Í¥ÄÎ†® Îç∞ÏûêÌÉÄ Í¥ÄÎ¶¨
	/// </summary>
	public class MysteryBoxDataManager
	{
		#region singleton
		private static MysteryBoxDataManager s_objSingleton;

		private MysteryBoxDataManager() { }

		public static MysteryBoxDataManager Instance
		{
			get
			{
				if (s_objSingleton == null)
				{
					s_objSingleton = new MysteryBoxDataManager();
				}

				return s_objSingleton;
			}
		}
		#endregion

		/// <summary>
		/// SetData for an ID replaces its earlier lottery; PickReward throws KeyNotFoundException
		/// for an ID never set.
		/// </summary>
		Dictionary<ITEM_PREDEFINED_ID, MysteryBoxLottery> m_dicLottery = new Dictionary<ITEM_PREDEFINED_ID, MysteryBoxLottery>();

		#region public

		/// <summary>
		///  ÌÅ¥Î¶¨Ïñ¥
		/// </summary>
		public void DataClear()
		{
			m_dicLottery.Clear();
		}

		/// <summary>
		/// Set Item
		/// </summary>
		/// <param name="_boxItemID">Ïù¥ÌÖúID</param>
		public void SetData(ITEM_PREDEFINED_ID _boxItemID, List<MysteryBoxItemData> _mysteryBoxItemData)
		{
			System.Type boxType = null;

			// Any other ID leaves boxType null, and Enum.GetNames in the lottery constructor then
			// throws ArgumentNullException.
			switch (_boxItemID)
			{
				case ITEM_PREDEFINED_ID.T_RANDOM_BOX:
					boxType = typeof(MysteryBoxManager.MysteryBoxType);
					break;

				case ITEM_PREDEFINED_ID.T_SUPER_RANDOM_BOX:
					boxType = typeof(MysteryBoxManager.SuperMysteryBoxType);
					break;
			}

			m_dicLottery[_boxItemID] = new MysteryBoxLottery(_mysteryBoxItemData, boxType);
		}

		public MysteryBoxManager.MysteryBoxReward PickReward(ITEM_PREDEFINED_ID _boxItemID, int nMysteryBoxType)
		{
			return m_dicLottery[_boxItemID].PickReward(nMysteryBoxType);
		}

		#endregion

		private class MysteryBoxLottery
		{
			// One generator for every pick: generators made in quick succession can share a seed.
			private static readonly System.Random s_rand = new System.Random();

			private int m_weightSum;
			MysteryBoxWeightIndex[] m_arrMysteryBoxWeightIndex;

			/// <summary>
			/// Indexed by position in Enum.GetNames order, which sorts by value, while
			/// m_dicWeightIndexList is keyed by value; PickReward uses one number for both, so they
			/// agree only while the values run 0, 1, 2 without gaps.
			/// </summary>
			private List<int> m_listWeightSum;
			private Dictionary<int, List<MysteryBoxWeightIndex>> m_dicWeightIndexList;

			public MysteryBoxLottery(List<MysteryBoxItemData> _arrMysteryBoxItemData, System.Type typeMysteryBoxType)
			{
				m_listWeightSum = new List<int>();
				m_dicWeightIndexList = new Dictionary<int, List<MysteryBoxWeightIndex>>();

				// Each enum member name must match a property named Weight_<NAME> on
				// MysteryBoxItemData, e.g. COMMON reads Weight_COMMON.
				string[] arrMysteryType = System.Enum.GetNames(typeMysteryBoxType);

				foreach (string strInnerMysteryType in arrMysteryType)
				{
					int nWeightSum = 0;
					List<MysteryBoxWeightIndex> listWeightIndex = new List<MysteryBoxWeightIndex>();

					int nInnerType = (int)System.Enum.Parse(typeMysteryBoxType, strInnerMysteryType);
					string strPropertyName = string.Format("Weight_{0}", strInnerMysteryType);
					PropertyInfo propertyInfo = typeof(MysteryBoxItemData).GetProperty(strPropertyName);

					foreach (MysteryBoxItemData itemInfo in _arrMysteryBoxItemData)
					{
						int nWeight = (int)propertyInfo.GetValue(itemInfo);

						// Zero-weight rows are skipped so they can never be drawn.
						if (nWeight == 0)
						{
							continue;
						}

						nWeightSum += nWeight;

						// Example: weights 5, 0, 3 give totals 5 and 8; rolls 1 to 5 pick the
						// first row and 6 to 8 the third.
						listWeightIndex.Add(new MysteryBoxWeightIndex(itemInfo, nWeightSum));
					}

					m_dicWeightIndexList[nInnerType] = listWeightIndex;
					m_listWeightSum.Add(nWeightSum);
				}
			}

			/// <summary>
			/// If every weight for the type is 0, the total is 0, Next(1, 1) returns 1, no entry
			/// matches and the result is null.
			/// </summary>
			public MysteryBoxManager.MysteryBoxReward PickReward(int nMysteryBoxType)
			{
				MysteryBoxManager.MysteryBoxReward reward = null;
				System.Random rand = s_rand;

				int nWeightSum = m_listWeightSum[nMysteryBoxType];
				// Rolls 1 to nWeightSum inclusive, matching totals that start at the first nonzero
				// weight.
				int nRoll = rand.Next(1, nWeightSum + 1);
				List<MysteryBoxWeightIndex> listWeightIndex = m_dicWeightIndexList[nMysteryBoxType];

				for (int i = 0; i < listWeightIndex.Count; i++)
				{
					if (listWeightIndex[i].MaxWeightIndex >= nRoll)
					{
						int nCount = listWeightIndex[i].ItemData.CountMin;

						if (listWeightIndex[i].ItemData.CountMax > listWeightIndex[i].ItemData.CountMin)
						{
							// Random.Next excludes its upper bound, so CountMax + 1 yields
							// CountMin..CountMax.
							nCount = rand.Next(listWeightIndex[i].ItemData.CountMin, listWeightIndex[i].ItemData.CountMax + 1);
						}//if

						int nItemID = ItemDataCSV.ConvertItemId(listWeightIndex[i].ItemData.ItemID);

						reward = new MysteryBoxManager.MysteryBoxReward((ITEM_PREDEFINED_ID)nItemID, nCount);

						break;
					}
				}

				return reward;
			}

			private class MysteryBoxWeightIndex
			{
				public readonly MysteryBoxItemData ItemData;
				public readonly int MaxWeightIndex;

				public MysteryBoxWeightIndex(MysteryBoxItemData _itemData, int _maxWeightIndex)
				{
					this.ItemData = _itemData;
					this.MaxWeightIndex = _maxWeightIndex;
				}
			}
		}
	}
}
