/*
 * Hands a freshly constructed default ConfigData to ConfigDataManager's shared instance through
 * SaveConfigJsonData. Instance lazily creates one shared builder, though the public constructor
 * also allows separate ones.
 */
using LitJson;

namespace Assets.Scripts.Manager.BuildManagers
{
    public class BuildConfigDataManager
    {
        private static BuildConfigDataManager _buildConfigDataManager;

        public static BuildConfigDataManager Instance
        {
            get
            {
                if (_buildConfigDataManager == null)
                {
                    _buildConfigDataManager = new BuildConfigDataManager();
                }
                return _buildConfigDataManager;
            }
        }

        public BuildConfigDataManager() { }

        public void BuildConfigData()
        {
            ConfigData configData = new ConfigData();
            ConfigDataManager.Instance.SaveConfigJsonData(configData);
        }

    }
}
