/*
 * Asks the build-config data manager to build its data once, when this component starts.
 */
using Assets.Scripts.Manager.BuildManagers;
using UnityEngine;


public class BuildConfigDataView : MonoBehaviour
{
	public BuildConfigDataView () {}
	
    private void Start()
    {
        BuildConfigDataManager.Instance.BuildConfigData();
    }
}
