/*
 * Uploads the local save to the cloud and downloads a save by ID, each limited by a counter in the
 * player's daily data. A button handler checks the counter, subscribes a completion handler on
 * ServerManager, starts the request, closes this view and shows the waiting overlay. The
 * completion handler unsubscribes itself, writes the result to the local save, reports it and
 * hides the overlay. A download goes through an input window whose callback starts the request,
 * and a successful download quits the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSaveView : MonoBehaviour
{

    public void OnUpLoadButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (playerData.GetDailyData().up > 0)
        {
            playerData.GetDailyData().up--;
            // RepackData packs the edited daily data back into the player data, so the decremented
            // count travels with the upload.
            playerData.RepackData();
            // Subscribed before the request starts; the handler removes itself, so each click adds
            // one subscription and each completion removes it.
            ServerManager.Instance.OnCloudDataUpLoadComplete += OnCloudDataUpLoadComplete;
            // A save that was uploaded before still holds its cloud ID and updates that record;
            // without one a new record is created, and its ID arrives in the completion handler.
            if (!string.IsNullOrEmpty(playerData.cloudDataId))
            {
                ServerManager.Instance.UpdateCloudSaveData(playerData);
            }
            else
            {
                ServerManager.Instance.CreateCloudSaveData(playerData);
            }
            // The view is destroyed right after the request starts; the completion handlers use
            // only singletons, not this view's objects.
            ExitView();
            WaitingView.Instance.Show();
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "今天不能再上传了", MainSceneUIRoot.Instance.transform, null);
        }

    }

    public void OnDownLoadButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        // The count is only checked here; it is decremented after a download succeeds.
        if (playerData.GetDailyData().down > 0)
        {
            GameManager.Instance.ShowInputWindow("输入ID","输入上传存档时得到的ID，下载成功后会覆盖本地数据并退出游戏", "输入ID", MainSceneUIRoot.Instance.transform,  DownLoadData);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "今天不能再下载了", MainSceneUIRoot.Instance.transform, null);
        }
    }

    private void DownLoadData(string objId)
    {
        // An empty or null ID does nothing: no subscription, no request, and the view stays open.
        if (!string.IsNullOrEmpty(objId))
        {
            ServerManager.Instance.OnCloudDataDownLoadComplete += OnCloudDataDownLoadComplete;
            ServerManager.Instance.DownLoadCloudSaveData(objId);
            ExitView();
            WaitingView.Instance.Show();
        }
    }

    /// <summary>
    /// A null ID means the upload failed. On success the day's upload counter is set to 0 and the
    /// returned ID is stored as cloudDataId, so the next upload updates the same record; the ID is
    /// shown so the player can keep it.
    /// </summary>
    private void OnCloudDataUpLoadComplete(string objId)
    {
        ServerManager.Instance.OnCloudDataUpLoadComplete -= OnCloudDataUpLoadComplete;
        if (objId != null)
        {
            PlayerData playerData = DataManager.Instance.LoadJonData();
            playerData.GetDailyData().up = 0;
            playerData.cloudDataId = objId;
            DataManager.Instance.SaveJsonData(playerData);
            string text = "上传成功,ID为：<color=#FF50FF>" + objId + "</color>请牢记这个ID，取回存档时需要此ID";
            GameManager.Instance.ShowOptionWindow("上传成功",  text, MainSceneUIRoot.Instance.transform, null);


        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "上传失败，请检查网络", MainSceneUIRoot.Instance.transform, null);
        }
        WaitingView.Instance.Hide();
    }

    private void OnCloudDataDownLoadComplete(PlayerData data)
    {
        ServerManager.Instance.OnCloudDataDownLoadComplete -= OnCloudDataDownLoadComplete;
        if (data != null)
        {
            // The downloaded save replaces local data wholesale, except the day's counters, which
            // stay this phone's with one download less; play is blocked and the app quits to
            // restart from it.
            GameManager.Instance.IsCanPlay = false;
            PlayerData localData = DataManager.Instance.LoadJonData();
            localData.GetDailyData().down--;
            localData.RepackData();
            data.daily_data_content = localData.daily_data_content;
            DataManager.Instance.SaveJsonData(data);
            Application.Quit();
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "下载失败，请确定ID输入正确，且网络通常", MainSceneUIRoot.Instance.transform, null);
        }
        WaitingView.Instance.Hide();
    }

    public void ExitView()
    {
        Destroy(gameObject);
    }
}
