/*
 * Runs the startup sequence. Start finds the status text and asks ServerManager for the app
 * version; the completion callback either stops on an outdated client or runs InitGame. InitGame
 * loads the save, falling back to a backup, then applies cheat, ban and device checks, save
 * repairs and a version stamp. It then recalculates derived state and enters the Main scene; a
 * missing or very old save goes to CreatePlayer instead. Blocked checks show a window, while
 * repair deletion and a newer save quit the app.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using cn.bmob.api;
using cn.bmob.exception;
using cn.bmob.response;
using cn.bmob.io;
using cn.bmob.tools;
using JetBrains.Annotations;
using System;
using LitJson;

public class Main : MonoBehaviour
{
    private Text _stateText;

    void Start()
    {
        GetInstance();
        GetAppVersion();
    }

    void Update()
    {

    }

    private void GetInstance()
    {
        // Start must run this lookup before GetAppVersion, which writes status text into this
        // field.
        _stateText = transform.Find("Window/WindowText").GetComponent<Text>();

    }

    //读取玩家数据，选择进入创建玩家界面还是主游戏界面
    private void InitGame(int version, string invalidPlayers, string invalidIMEI)
    {
        if (GameManager.Instance.CheckIsRuningXiuGaiQi())
        {
            GameManager.Instance.ShowOptionWindow("警告", "检测到有修改器，禁止进入游戏",transform);
            return;

        }
        PlayerData playerData = DataManager.Instance.LoadJonDataWithOutCheck();

        // The backup restore happens before the ban and device checks, so a restored backup is
        // written even if entry is refused later.
        if(playerData == null)                  // 读取数据错误时，调用备份数据
        {
            playerData = DataManager.Instance.LoadBeifenData();
            if (playerData != null)      //备份数据也错误，playerData = null;备份数据正确，playerData != null;
            {
                DataManager.Instance.SaveJsonData(playerData);      //重新生成数据
            }
        }

        // Saves below version 10 are not repaired: all save data is deleted and the player goes to
        // character creation.
        if(playerData != null && playerData.version <10)
        {
        	playerData = null;
            DataManager.Instance.DeleteAllJsonData();
        }

        if (playerData == null)
        {
            SceneManager.LoadScene("CreatePlayer");
            return;
        }
        //玩家存档是否被封号
        if (CheckIsInvalidImei(playerData, invalidIMEI))
        {
            GameManager.Instance.ShowOptionWindow("警告", "已被禁止进入游戏", transform);
            return;
        }
        if (CheckIsInvalidUser(playerData, invalidPlayers))
        {
            GameManager.Instance.ShowOptionWindow("警告", "该存档已被封禁", transform);
            return;
        }
        // The save is bound to one device by IMEI, so a save copied from another phone stops here.
        if (!playerData.GetPlayerInfo().IMEI.Equals(GameManager.Instance.GetAndroidImei()))
        {
            GameManager.Instance.ShowOptionWindow("提示", "此存档不属于该手机",transform);
            return;
        }
        // Repairs must run before the version is raised, because they key on the old
        // playerData.version. A save that the repairs delete is not loaded.
        if (!FixPlayerData(playerData))
        {
            return;
        }

        // A save newer than this build is not handled; the app quits without saving.
        if (playerData.version > Constant.APP_VERSION)
        {
            Application.Quit();
            return;
        }

        if (playerData.version < Constant.APP_VERSION)
        {
            playerData.version = Constant.APP_VERSION;
            playerData.GetReceiveGiftInfo().update = false;//版本更新，再次获取礼包兑换CD
        }
        // Derived stats, the battle pet and battle state are rebuilt before the single save at the
        // end of startup.
        PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
        PetManager.Instance.CalculateCookedBattlePet(playerData);
        BattleManager.Instance.InitBattleAndReturn(playerData);
       
        DataManager.Instance.SaveJsonData(playerData);
        SceneManager.LoadScene("Main");
    }

    /**********************从Bmob读取数据**********************/
    private void GetAppVersion()
    {
        _stateText.text = "联网检查游戏版本";
        ServerManager.Instance.OnGetAppVersionComplet += OnGetAppVersionComplete;
        ServerManager.Instance.GetAppVersion();
    }

    private void OnGetAppVersionComplete(int version,string invalidPlayers,string invalidImeis)
    {
        // Unsubscribing first makes the handler run once per request, so a later version check
        // does not start InitGame again.
        ServerManager.Instance.OnGetAppVersionComplet -= OnGetAppVersionComplete;
        if (version > Constant.APP_VERSION)
        {
            _stateText.text = "版本已过时";
            GameManager.Instance.ShowOptionWindow("提示", "您的游戏版本不是最新版\n请到TapTap或群<color=#9F79EE>123456789</color>下载最新版", transform);
            return;
        }
        _stateText.text = "载入中";
        InitGame(version, invalidPlayers, invalidImeis);
    }

    private Boolean CheckIsInvalidImei(PlayerData playerData, string invalidIMEI)
    {
        if (invalidIMEI == null)
            return false;
        // Banned IMEIs arrive as a JSON array of strings. A null list never bans, and an empty
        // array bans no one.
        List<string> IMEIArr = JsonMapper.ToObject<List<string>>(invalidIMEI);//将Json数组转换为Json对象
        for (int i = 0; i < IMEIArr.Count; i++)
        {
            if (playerData.GetPlayerInfo().IMEI == IMEIArr[i])
                return true;
        }
        return false;
    }

    private Boolean CheckIsInvalidUser(PlayerData playerData, string invalidPlayers)
    {
        if (invalidPlayers == null)
            return false;
        List<string> playerArr = JsonMapper.ToObject<List<string>>(invalidPlayers);//将Json数组转换为Json对象
        for (int i = 0; i < playerArr.Count; i++)
        {
            if (playerData.GetDailyData().objId == playerArr[i])
                return true;
        }
        return false;
    }


    /***************更新版本时修复数据Start**************/
    private bool FixPlayerData(PlayerData playerData)
    {
        // The version checks cascade. A version-10 save, the lowest that reaches this method,
        // passes through all four blocks, while a version-20 save only gets the last one.
        if (playerData.version <= 10)
        {
            playerData.red_rate = PlayerInfoManager.Instance.RollRedDropRate();
        }
        if (playerData.version <= 15)
        {
            playerData.GetDailyData().up = 1;
            playerData.GetDailyData().down = 1;

        }
        if (playerData.version <= 17)
        {
            playerData.out_pet = -1;
            playerData.SetWingsData(new WingsData());
            playerData.GetDailyData().maze_time = DailyDataManager.Instance.GetMazeMaxTime();
        }
        if (playerData.version <= 26)
        {
            // A save whose require_exp is exactly 925 is deleted and the app quits; returning
            // false makes InitGame stop.
            if (playerData.GetPlayerInfo().require_exp == 925)
            {
                DataManager.Instance.DeleteAllJsonData();
                Application.Quit();
                return false;
            }
        }
        return true;
    }
    /***************更新版本时修复数据End**************/
}
