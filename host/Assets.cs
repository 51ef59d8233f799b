// The data assets: builds the prefabs, reads data/ (one JSON file per asset) and links assets by name.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// data/Type.json is the asset "Type" of that type; data/Type/Name.json is the asset "Name" of type
/// Type. A field that names another asset, a prefab or a piece of placeholder art (AudioClip,
/// Texture2D, Material, AnimationClip...) is linked through JsonUtility.ObjectResolver.
/// </summary>
public static class Assets
{
    static readonly Dictionary<string, Object> named = new Dictionary<string, Object>();
    static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();
    static string loadedFrom;

    /// <summary>
    /// Loads once per process, as Unity loads its assets once: the ScriptableObjects then live
    /// across scene loads (and across test boots).
    /// </summary>
    public static void Load(string dataDir)
    {
        I2.Loc.ScriptLocalization.LoadTerms(Path.Combine(dataDir, "terms.tsv"));
        if (loadedFrom == dataDir) return;
        named.Clear();
        art.Clear();

        List<KeyValuePair<string, ScriptableObject>> files = new List<KeyValuePair<string, ScriptableObject>>();
        foreach (string file in Directory.GetFiles(dataDir, "*.json", SearchOption.AllDirectories))
        {
            string name = Path.GetFileNameWithoutExtension(file);
            string folder = Path.GetFileName(Path.GetDirectoryName(file));
            string typeName = Path.GetFullPath(Path.GetDirectoryName(file)) == Path.GetFullPath(dataDir) ? name : folder;
            Type type = typeof(GameManager).Assembly.GetType(typeName);
            if (type == null) throw new InvalidDataException(file + ": no asset type " + typeName);
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            asset.name = name;
            named[name] = asset;
            files.Add(new KeyValuePair<string, ScriptableObject>(file, asset));
        }

        // Prefabs and the placeholder art the data names are assets: never part of a scene.
        bool creating = Engine.CreatingAssets;
        Engine.CreatingAssets = true;
        try
        {
            Prefabs.Build();
            JsonUtility.ObjectResolver = Resolve;
            foreach (KeyValuePair<string, ScriptableObject> f in files)
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(f.Key), f.Value);
            }
        }
        finally
        {
            Engine.CreatingAssets = creating;
        }
        loadedFrom = dataDir;
    }

    /// <summary>Registers a prefab (or any asset) under its name.</summary>
    public static T Add<T>(T asset) where T : Object
    {
        named[asset.name] = asset;
        return asset;
    }

    public static T Get<T>(string name) where T : Object
    {
        return (T)Resolve(typeof(T), name);
    }

    /// <summary>The only (or first) asset of that type, as a scene field of that type would hold it.</summary>
    public static T One<T>() where T : Object
    {
        foreach (Object o in named.Values)
        {
            if (o is T asset) return asset;
        }
        throw new InvalidDataException("no " + typeof(T).Name + " asset in data/");
    }

    static Object Resolve(Type type, string name)
    {
        Object o;
        if (named.TryGetValue(name, out o))
        {
            if (type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
            throw new InvalidDataException("no asset named " + name + " (" + type.Name + ")");
        return Art(type, name);
    }

    /// <summary>
    /// Blank placeholder art, made on first use and shared by name like an asset: a model (an
    /// object with a renderer), a material with a 32x32 texture, a texture, a two-minute clip...
    /// </summary>
    public static Object Art(Type type, string name)
    {
        string key = type.Name + ":" + name;
        Object o;
        if (art.TryGetValue(key, out o)) return o;
        if (type == typeof(Material))
        {
            Material m = new Material(Shader.Find("Standard"));
            m.mainTexture = new Texture2D(32, 32);
            o = m;
        }
        else if (type == typeof(Texture2D) || type == typeof(Texture))
        {
            o = new Texture2D(32, 32);
        }
        else if (type == typeof(Shader))
        {
            o = Shader.Find(name);
        }
        else if (type == typeof(AudioClip))
        {
            o = AudioClip.Create(name, 120f);
        }
        else if (type == typeof(GameObject))
        {
            GameObject model = new GameObject(name);
            model.AddComponent<MeshRenderer>();
            o = model;
        }
        else
        {
            o = (Object)Activator.CreateInstance(type, true);
        }
        o.name = name;
        art[key] = o;
        return o;
    }

    public static T Art<T>(string name) where T : Object
    {
        return (T)Art(typeof(T), name);
    }
}
