using UnityEngine;

/// <summary>
/// Loads assets by their full asset path, such as "Assets/CaPro/FishResources/Lobby/LobbyPanel.prefab",
/// from the game's asset bundle.
/// </summary>
public class LoadResource
{
    private static LoadResource instance;
    private readonly AssetBundle bundle;

    private LoadResource()
    {
        bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath);
    }

    public static LoadResource Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoadResource();
            }
            return instance;
        }
    }

    public T Load<T>(string path) where T : Object
    {
        return bundle.LoadAsset<T>(path);
    }

    /// <summary>
    /// The sub-assets of one asset, such as the sprites sliced from a sheet.
    /// </summary>
    public Object[] LoadAll(string path)
    {
        return bundle.LoadAssetWithSubAssets(path);
    }
}
