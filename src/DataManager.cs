/*
 * Stores the player save as two encrypted files in persistentDataPath, a main copy and a backup,
 * through DataStoreProcessor. Loads turn any failure into null, and LoadJonData tries the backup
 * only when the main file gives null. Saves repack the data and create the folder before writing.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 玩家存档的读写：主存档和备份存档，都是 persistentDataPath 下的加密文件。
/// 每次读取都从文件重新解析，得到一个独立的 PlayerData，调用者之间不共享对象。
/// </summary>
public class DataManager
{
    private static DataManager _dataManager;
    public static DataManager Instance
    {
        get
        {
            if (_dataManager == null)
            {
                _dataManager = new DataManager();
            }
            return _dataManager;
        }
    }

    private const string PLAYER_DATA_FILE = "PlayerData.data";          //主存档
    private const string PLAYER_DATA_BEIFEN_FILE = "PlayerDataBeiFen.data";    //备份存档

    // 路径每次都重新取，persistentDataPath 可能在运行中被改到别的目录
    private string PlayerDataPath
    {
        get { return Path.Combine(Application.persistentDataPath, PLAYER_DATA_FILE); }
    }

    private string BeiFenDataPath
    {
        get { return Path.Combine(Application.persistentDataPath, PLAYER_DATA_BEIFEN_FILE); }
    }

    /// <summary>
    /// 读取存档；主存档缺失或损坏时读备份。都读不到时返回 null。
    /// </summary>
    public PlayerData LoadJonData()
    {
        // A main file that loads successfully wins even if the backup is newer; only a null result
        // reaches the backup.
        PlayerData playerData = LoadWithOutCheck(PlayerDataPath);
        if (playerData == null)
        {
            playerData = LoadWithOutCheck(BeiFenDataPath);
        }
        return playerData;
    }

    /// <summary>
    /// 只读主存档，缺失或无法解密、解析时返回 null，不抛异常。
    /// </summary>
    public PlayerData LoadJonDataWithOutCheck()
    {
        return LoadWithOutCheck(PlayerDataPath);
    }

    /// <summary>
    /// 读取备份存档，失败时返回 null。
    /// </summary>
    public PlayerData LoadBeifenData()
    {
        return LoadWithOutCheck(BeiFenDataPath);
    }

    /// <summary>
    /// Writes only the main file; the backup changes only through SaveBeiFenJsonData.
    /// </summary>
    public void SaveJsonData(PlayerData playerData)
    {
        Save(playerData, PlayerDataPath);
    }

    public void SaveBeiFenJsonData(PlayerData playerData)
    {
        Save(playerData, BeiFenDataPath);
    }

    /// <summary>
    /// 删除主存档和备份存档。
    /// </summary>
    public void DeleteAllJsonData()
    {
        // Each file is checked separately, so a missing backup does not stop the main file from
        // being deleted.
        if (File.Exists(PlayerDataPath))
        {
            File.Delete(PlayerDataPath);
        }
        if (File.Exists(BeiFenDataPath))
        {
            File.Delete(BeiFenDataPath);
        }
    }

    private void Save(PlayerData playerData, string path)
    {
        // 各部分只有打包进 *_content 字符串后才会被写入
        playerData.RepackData();
        // CreateDirectory does nothing when the folder already exists, so every save can call it.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        DataStoreProcessor.SharedInstance.Save(playerData, path, true);
    }

    private PlayerData LoadWithOutCheck(string path)
    {
        try
        {
            // Any exception from reading, decrypting or parsing becomes null through the catch
            // below, so callers test for null rather than catching.
            return DataStoreProcessor.SharedInstance.Load<PlayerData>(path, true);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
