/*
 * Serves sprites from an asset bundle loaded through WWW from the "atlas" file in streaming
 * assets. The constructor starts that load and subscribes to SpriteAtlasManager.atlasRequested.
 * Every atlas request is answered with the bundle's "IconAtlas", whatever tag is asked for.
 * GetSpriteFromAtlas and the request handler both read the bundle from that single loader, so they
 * rely on the load having finished.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;

public class ResourcesManager
{
    #region Private Param
    /// <summary>
    /// 加载主图集的Loader
    /// </summary>
    WWW _iconAtlasLoader;
    #endregion

    #region Singleton
    /// <summary>
    /// 单例
    /// </summary>
    private static ResourcesManager _resourceManager;
    private ResourcesManager()
    {
        _iconAtlasLoader = new WWW("file://" + Application.streamingAssetsPath + "/atlas");
        SpriteAtlasManager.atlasRequested += OnAtlasRequested;
    }
    public static ResourcesManager Instance
    {
        get
        {
            if (_resourceManager == null)
            {
                _resourceManager = new ResourcesManager();
            }
            return _resourceManager;
        }
    }
    #endregion

    #region Public Method
    public Sprite GetSpriteFromAtlas(string name)
    {
        // The atlas is loaded from the bundle again on every call, and the sprite is then looked
        // up by name.
        SpriteAtlas sa = _iconAtlasLoader.assetBundle.LoadAsset<SpriteAtlas>("IconAtlas");
        return sa.GetSprite(name);
    }

    public void UnLoadIconAtals()
    {
        // Unload(false) frees the bundle but keeps any assets already loaded from it.
        _iconAtlasLoader.assetBundle.Unload(false);
    }
    #endregion

    #region Private Method

    private void OnAtlasRequested(string tag, Action<SpriteAtlas> action)
    {
        SpriteAtlas sa = LoadAtlas(tag);
        action(sa);
    }

    private SpriteAtlas LoadAtlas(string tag)
    {

        return _iconAtlasLoader.assetBundle.LoadAsset<SpriteAtlas>("IconAtlas");
    }
    #endregion
}
