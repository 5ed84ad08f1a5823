// The Bmob cloud through ServerManager: version row, cloud save create/download/update, wrong id.
using System.IO;
using UnityEngine;
using Xunit;

public class CloudTests
{
    private static ServerManager Server()
    {
        // Fresh resets the game first; the cloud component and ServerManager then share one new
        // object.
        GameRun.Fresh();
        GameObject go = new GameObject("ServerManager");
        go.AddComponent<cn.bmob.api.BmobUnity>();
        return go.AddComponent<ServerManager>();
    }

    [Fact]
    public void AppVersionAnswersFromTheStoredRow()
    {
        ServerManager server = Server();
        int version = 0;
        string players = "x";
        server.OnGetAppVersionComplet += (v, p, i) => { version = v; players = p; };
        server.GetAppVersion();
        Assert.Equal(0, version);   // the answer comes on a later frame
        EngineLoop.Run(2);
        // 27 and an empty player list are what the stored APP_VERSION row holds when the test
        // starts.
        Assert.Equal(27, version);
        Assert.Equal("[]", players);

        // The row is a file named by its objectId under BMOB_DATA_PATH. The replacements match the
        // pretty-printed "key" : value layout that BmobJson.ToJson writes, and the next request
        // reads the edited row.
        string row = Path.Combine(System.Environment.GetEnvironmentVariable("BMOB_DATA_PATH"), "APP_VERSION", "9812a8ca7f");
        File.WriteAllText(row, File.ReadAllText(row).Replace(": 27", ": 28").Replace("\"invalid_players\" : \"[]\"", "\"invalid_players\" : \"[\\\"p1\\\"]\""));
        server.GetAppVersion();
        EngineLoop.Run(2);
        Assert.Equal(28, version);
        Assert.Equal("[\"p1\"]", players);
    }

    [Fact]
    public void CloudSaveIsCreatedReadBackAndOverwritten()
    {
        ServerManager server = Server();
        PlayerData playerData = new PlayerData(true);
        playerData.GetPlayerInfo().name = "云端";
        playerData.RepackData();
        string id = null;
        PlayerData down = null;
        int downloads = 0;
        server.OnCloudDataUpLoadComplete += objId => id = objId;
        server.OnCloudDataDownLoadComplete += data => { down = data; downloads++; };

        server.CreateCloudSaveData(playerData);
        EngineLoop.Run(2);
        // Create answers with the new objectId, and the downloaded save carries it back as
        // cloudDataId.
        Assert.False(string.IsNullOrEmpty(id));
        server.DownLoadCloudSaveData(id);
        EngineLoop.Run(2);
        Assert.Equal("云端", down.GetPlayerInfo().name);
        Assert.Equal(id, down.cloudDataId);

        playerData.GetPlayerInfo().name = "改过";
        playerData.cloudDataId = id;
        playerData.RepackData();
        server.UpdateCloudSaveData(playerData);
        EngineLoop.Run(2);
        server.DownLoadCloudSaveData(id);
        EngineLoop.Run(2);
        Assert.Equal("改过", down.GetPlayerInfo().name);

        // A download of an id with no row still calls the handler, with null, so the three
        // downloads give three calls.
        server.DownLoadCloudSaveData("0000000000");
        EngineLoop.Run(2);
        Assert.Null(down);
        Assert.Equal(3, downloads);
    }
}
