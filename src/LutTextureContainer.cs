/*
 * Holds named textures in a serialised list inside one scriptable asset reached through Instance.
 * Instance loads that asset from Resources by the class name. When no such asset exists, it
 * creates an empty one in memory seeded with a "None" entry that has no texture. Add replaces the
 * texture of an existing name or appends a new entry. Lookups by name or index return null when
 * nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "Containers/LutTextureContainer", fileName = "LutTextureContainer")]
public class LutTextureContainer : ScriptableObject
{
    public static LutTextureContainer Instance
    {
        get
        {

            if (sharedInstance == null)
            {
                sharedInstance = Resources.Load<LutTextureContainer>(nameof(LutTextureContainer));
                if (sharedInstance == null)
                {
                    sharedInstance = CreateInstance<LutTextureContainer>();
                    // Add runs after sharedInstance is assigned, so its own Instance calls return
                    // this new object instead of trying to load again.
                    Add("None", null);
                }
            }
            return sharedInstance;
        }
    }
    public static void Add(string name, Texture2D texture)
    {
        var asset = Instance.textureList.Find(element => element.name.Equals(name));
        if (asset == null)
        {
            asset = new LutTexture();
            asset.name = name;
            asset.texture = texture;
            Instance.textureList.Add(asset);
        }
        else
        {
            asset.texture = texture;
        }

    }

    public static List<string> Names()
    {
        var list = new List<string>();
        foreach (LutTexture element in Instance.textureList)
        {
            list.Add(element.name);
        }
        return list;
    }
    public static Texture2D GetTextureByName(string name)
    {
        Texture2D ret = null;
        var asset = Instance.textureList.Find(element => element.name.Equals(name));
        if (asset != null)
        {
            ret = asset.texture;
        }
        return ret;
    }
    public static Texture2D GetTextureByIndex(int index)
    {
        Texture2D ret = null;
        // With three entries, index 2 returns the third texture and index 3 returns null.
        if (Instance.textureList.Count > index)
        {
            ret = Instance.textureList[index].texture;
        }
        return ret;
    }

    [SerializeField] List<LutTexture> textureList = new List<LutTexture>();
    static LutTextureContainer sharedInstance = null;
}

[Serializable]
public class LutTexture
{
    public string name;
    public Texture2D texture;
}
