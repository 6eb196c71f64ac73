using System;
using System.Collections.Generic;
using UnityEngine;
using tangent.tomrun.constant;
using tangent.tomrun.data;

namespace tangent.tomrun.resource
{
	/// <summary>
	/// Makes one model of each costume (UI and in-game), vehicle (UI and in-game) and toy that the
	/// data tables name, parks it inactive under the container, and hands the five dictionaries to
	/// OnCompleteLoadEvent. A model with no art is the engine's blank placeholder.
	/// </summary>
	public class ResourcePreLoader
	{
		private static ResourcePreLoader s_objSingleton;

		public static ResourcePreLoader Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new ResourcePreLoader();
				}
				return s_objSingleton;
			}
		}

		/// <summary>
		/// Character UI, character in-game, vehicle UI, vehicle in-game and toy in-game models. Each
		/// handler is called once: a later load answers the handlers added for it.
		/// </summary>
		public event Action<Dictionary<string, GameObject>, Dictionary<string, GameObject>, Dictionary<string, GameObject>, Dictionary<string, GameObject>, Dictionary<string, GameObject>> OnCompleteLoadEvent;

		public void StartLoading(Transform _container)
		{
			Dictionary<string, GameObject> dicCharacterUI = new Dictionary<string, GameObject>();
			Dictionary<string, GameObject> dicCharacterGame = new Dictionary<string, GameObject>();
			Dictionary<string, GameObject> dicVehicleUI = new Dictionary<string, GameObject>();
			Dictionary<string, GameObject> dicVehicleGame = new Dictionary<string, GameObject>();
			Dictionary<string, GameObject> dicToyGame = new Dictionary<string, GameObject>();

			foreach (CharacterData character in CharacterDataManager.Instance.CharacterDataArray)
			{
				foreach (CostumeData costume in CostumeDataManager.Instance.GetCostumeDataByCharacterID(character.CharacterID))
				{
					string strKey = CostumeDataManager.CostumeIDString(costume.CharacterID, costume.CostumeID);
					dicCharacterUI[strKey] = LoadModel(ModelPath.CHARACTER + costume.PrefabUIModelFile, _container);
					dicCharacterGame[strKey] = LoadModel(ModelPath.CHARACTER + costume.PrefabGameModelFile, _container);
				}
			}

			foreach (VehicleData vehicle in VehicleDataManager.Instance.GetVehicleDataList())
			{
				string strKey = VehicleDataManager.VehicleIDString(vehicle.ID);
				dicVehicleUI[strKey] = LoadModel(ModelPath.VEHICLE + vehicle.GetOption().PrefabUIModelFile, _container);
				dicVehicleGame[strKey] = LoadModel(ModelPath.VEHICLE + vehicle.GetOption().PrefabGameModelFile, _container);
			}

			foreach (string strPrefabName in ToyDataManager.Instance.GetToyPrefabNameList())
			{
				dicToyGame[strPrefabName] = LoadModel(ModelPath.TOY + strPrefabName, _container);
			}

			var handler = OnCompleteLoadEvent;
			OnCompleteLoadEvent = null;
			if (handler != null)
			{
				handler(dicCharacterUI, dicCharacterGame, dicVehicleUI, dicVehicleGame, dicToyGame);
			}
		}

		private static GameObject LoadModel(string _strPath, Transform _container)
		{
			GameObject model = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(_strPath));
			model.transform.SetParent(_container, false);
			model.SetActive(false);
			return model;
		}
	}
}
