/*
 * Keeps game data on a Bmob backend through the BmobUnity component on the same GameObject, in
 * three tables: a single app-version row, per-player user rows and cloud-save rows. Each public
 * method fills a table object, sends an asynchronous Create, Update or Get, and reports the
 * outcome through its event when the response arrives. Failures raise the event with null in place
 * of an id or data, except in the app-version methods, which only log. Awake must run before any
 * call, because it binds the shared Bmob reference and sets Instance. Cloud saves travel as
 * PlayerData serialized to JSON; a download turns the JSON back into PlayerData and stamps the
 * row's objectId into cloudDataId, which UpdateCloudSaveData later uses to address that same row.
 */
using UnityEngine;
using LitJson;

using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.http;
using cn.bmob.json;
using cn.bmob.response;
using cn.bmob.tools;

public class ServerManager : MonoBehaviour {
    /// <summary>
    /// Static, so every instance shares the component found by the latest Awake; it stays null
    /// until then, and each call below fails if it is still null.
    /// </summary>
    private static BmobUnity Bmob;

    public delegate void GetAppVersionComplete(int version,string invalidPlayers,string invalidImeis);
    public event GetAppVersionComplete OnGetAppVersionComplet;

    public delegate void UpLoadSignInComplete(int time, string objId);
    public event UpLoadSignInComplete OnUpLoadSignInComplete;

    public delegate void UpLoadCloudDataComplete(string objId);
    public event UpLoadCloudDataComplete OnCloudDataUpLoadComplete;

    public delegate void DownLoadCloudDataComplete(PlayerData playerData);
    public event DownLoadCloudDataComplete OnCloudDataDownLoadComplete;

    /// <summary>
    /// Holds the last ServerManager to run Awake; it is not checked for duplicates, so a second
    /// instance replaces the first.
    /// </summary>
    private static ServerManager _serverManager;
    private static string TABLENAME = "APP_VERSION";
    private static string USER_DATA_TABLE = "USER_DATA";
    private static string CLOUD_DATA_TABLE = "CLOUD_DATA";

    public static ServerManager Instance {
        get { return _serverManager; }
    }

    void Awake() {
        // Keeps this object, and with it the BmobUnity component, alive across scene loads so that
        // pending callbacks still find their listeners.
        DontDestroyOnLoad(gameObject);

        BmobDebug.level = BmobDebug.Level.TRACE;
        Bmob = gameObject.GetComponent<BmobUnity>();


        _serverManager = this;
    }

    /// <summary>
    /// Inserts a new app-version row with the fixed value 27 and only logs the result, so no event
    /// is raised.
    /// </summary>
    public void create() {
        AppVersion appVersion = new AppVersion();
        appVersion.app_version = (BmobInt)27;
        Bmob.Create(TABLENAME, appVersion, (resp, exception) => {
            if (exception != null) {
                BmobDebug.Log("保存失败, 失败原因为： " + exception.Message);
                return;
            }

            BmobDebug.Log("保存成功, @" + resp.createdAt);
        });
    }

    /// <summary>
    /// Listeners tell success from failure by the argument: the new row's objectId on success, null
    /// on failure.
    /// </summary>
    public void CreateCloudSaveData(PlayerData playerData) {
        CloudData cloudData = new CloudData();
        cloudData.data_content = JsonMapper.ToJson(playerData);
        Bmob.Create(CLOUD_DATA_TABLE, cloudData, (resp, exception) => {
            if (exception != null) {
                if (OnCloudDataUpLoadComplete != null) {
                    OnCloudDataUpLoadComplete(null);
                }

                BmobDebug.Log("保存失败, 失败原因为： " + exception.Message);
                return;
            }

            if (OnCloudDataUpLoadComplete != null) {
                OnCloudDataUpLoadComplete(resp.objectId);
            }

            BmobDebug.Log("保存成功, @" + resp.createdAt);
        });
    }

    /// <summary>
    /// Needs playerData.cloudDataId to name an existing row, normally the id returned by
    /// CreateCloudSaveData or set by DownLoadCloudSaveData; on success the event gets that same id
    /// back rather than one from the response.
    /// </summary>
    public void UpdateCloudSaveData(PlayerData playerData) {
        CloudData cloudData = new CloudData();
        cloudData.data_content = JsonMapper.ToJson(playerData);
        Bmob.Update(CLOUD_DATA_TABLE, playerData.cloudDataId, cloudData, (resp, exception) => {
            if (exception != null) {
                if (OnCloudDataUpLoadComplete != null) {
                    OnCloudDataUpLoadComplete(null);
                }

                BmobDebug.Log("保存失败, 失败原因为： " + exception.Message);
                return;
            }

            if (OnCloudDataUpLoadComplete != null) {
                OnCloudDataUpLoadComplete(playerData.cloudDataId);
            }

            BmobDebug.Log("保存成功, @" + playerData.cloudDataId);
        });
    }

    /// <summary>
    /// Hands the event the restored PlayerData, or null if the request fails.
    /// </summary>
    public void DownLoadCloudSaveData(string objId) {
        Bmob.Get<CloudData>(CLOUD_DATA_TABLE, objId, (resp, exception) => {
            if (exception != null) {
                if (OnCloudDataDownLoadComplete != null) {
                    OnCloudDataDownLoadComplete(null);
                }

                BmobDebug.Log("查询失败, 失败原因为： " + exception.Message);
                return;
            }
            CloudData cloudData = resp;
            if (OnCloudDataDownLoadComplete != null) {
                // Parsing happens only when a listener is attached, so with no listener the JSON
                // is never read.
                PlayerData playerData = JsonMapper.ToObject<PlayerData>(cloudData.data_content);
                // The id is not part of the stored JSON, so it is copied from the row so that a
                // later UpdateCloudSaveData writes back to this same row.
                playerData.cloudDataId = cloudData.objectId;
                OnCloudDataDownLoadComplete(playerData);
            }

            BmobDebug.Log("获取的对象为： " + cloudData.objectId);
        });
    }

    /// <summary>
    /// The time argument is not stored; it is only passed back through OnUpLoadSignInComplete so
    /// the caller can match the reply to its request.
    /// </summary>
    public void CreateUserData(int time,PlayerData playerData) {
        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        UserData userData = new UserData();
        userData.user_name = playerInfo.name;
        userData.user_level = (BmobInt)playerInfo.level;
        userData.user_vip = (BmobInt)playerInfo.vip_level;
        userData.user_diamond = (BmobInt)playerInfo.diamond;
        userData.user_coin = (BmobInt)playerInfo.coin;
        // Skills and talent are stored as JSON text, not as structured columns.
        userData.user_skill = JsonMapper.ToJson(playerData.GetCookedProperties().skills);
        userData.user_talent = JsonMapper.ToJson(playerData.GetCookedProperties().talent);
        userData.user_imei = playerInfo.IMEI;
        userData.play_days = (BmobInt)playerData.days;
        Bmob.Create(USER_DATA_TABLE, userData, (resp, exception) => {
            if (exception != null) {
                if (OnUpLoadSignInComplete != null) {
                    OnUpLoadSignInComplete(time, null);
                }

                BmobDebug.Log("保存失败, 失败原因为： " + exception.Message);
                return;
            }

            if (OnUpLoadSignInComplete != null) {
                OnUpLoadSignInComplete(time, resp.objectId);
            }

            BmobDebug.Log("保存成功, @" + resp.createdAt);
        });
    }

    public void UpdateAppVersion() {
        AppVersion appVersion = new AppVersion();
        appVersion.app_version = (BmobInt)27;
        // Overwrites one fixed row of the version table with 27 and, like create, raises no event.
        Bmob.Update(TABLENAME, "9812a8ca7f", appVersion, (resp, exception) => {
            if (exception != null) {
                BmobDebug.Log("保存失败, 失败原因为： " + exception.Message);
                return;
            }

            BmobDebug.Log("保存成功, @" + resp.updatedAt);
        });
    }

    public void GetAppVersion() {
        // Reads the same fixed row; on failure it only logs, so OnGetAppVersionComplet is not
        // raised and listeners hear nothing.
        Bmob.Get<AppVersion>(TABLENAME, "9812a8ca7f", (resp, exception) =>
        {
            if (exception != null)
            {
                BmobDebug.Log("查询失败, 失败原因为： " + exception.Message);
                return;
            }

            AppVersion version = resp;
            if (OnGetAppVersionComplet != null)
            {
                // The version goes through the BmobInt's text form; int.Parse throws if that text
                // is not a plain integer.
                OnGetAppVersionComplet(int.Parse(version.app_version.ToString()), version.invalid_players, version.invalid_imeis);
            }

            BmobDebug.Log("获取的对象为： " + version.app_version);
        });
    }

    
}
