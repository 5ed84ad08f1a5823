/*
 * Keeps one shared, lazily created instance that writes and reads a small JSON file under
 * Application.dataPath through DataStoreProcessor. Save nests a one-element array under playerInfo
 * and then charactors before writing it. Load reads the same path and expects a top-level "ids"
 * array of integers. It clears the second element and logs every element cast to int.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 测试数据管理器
/// </summary>
public class TestDataManager
{

	#region ---原型实例_特殊访问器---

	private static TestDataManager _testDataManager;
	/// <summary>
	/// The path is fixed when the instance is created, from the data path at that moment.
	/// </summary>
	private readonly string LOADING_PLAYER_DATA_URL = Application.dataPath + "/Data/TestLoadFantasy.data";//最终游戏数据JSON保存位置

	//将数据缓存在Instance中  static TestDataManager Instance

	public static TestDataManager Instance {
		get {
			if (_testDataManager == null) {
				_testDataManager = new TestDataManager ();
			}
			return _testDataManager;
		}
	}

	#endregion


	#region ---方法---

	public void Save ()
	{
		//添加字典对应的游戏内容
		JsonData idJdPlayer = new JsonData ();
		idJdPlayer ["name"] = "Elysie";//实际对应 playerData.charactors[id].name
		idJdPlayer ["level"] = 100;//实际对应 playerData.charactors[id].level

		//玩家的集合JsonData集合
		JsonData idJds = new JsonData ();
		// Calling Add on a new JsonData turns it into an array with this single player object.
		idJds.Add (idJdPlayer);

		//添加字典对应的游戏ID
		JsonData jdIds = new JsonData ();
		jdIds ["charactors"] = idJds;//对应 playerData.charactors

		//游戏JsonData对应游戏存储字典
		JsonData jdData = new JsonData ();
		jdData ["playerInfo"] = jdIds;

		//保存到  JD/LOADING_PLAYER_DATA_URL
		DataStoreProcessor.SharedInstance.JDSave (jdData, LOADING_PLAYER_DATA_URL, true);
	}

	public void Load ()
	{
		JsonData jsonData = DataStoreProcessor.SharedInstance.JDLoad (LOADING_PLAYER_DATA_URL, true);

		// Indexing [1] requires "ids" to hold at least two elements.
		jsonData ["ids"] [1].Clear ();

		foreach (JsonData jd_int in jsonData["ids"]) {
			Debug.Log((int)jd_int);
		}
	}

	#endregion
}
