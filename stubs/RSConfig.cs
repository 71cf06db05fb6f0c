// Stand-in for the native settings store RSConfig (RSConfig, RSConfigSection, RSConfigKey).
// It really keeps the keys: an ini-style text file ("[section]" lines, then "key=value"), written
// again after each change, so what is saved is there after a restart.
using System;
using System.Collections.Generic;
using System.IO;

internal static class RSConfigFiles
{
    internal static readonly List<string> Paths = new List<string>();
    internal static readonly List<SortedDictionary<string, SortedDictionary<string, string>>> Contents = new List<SortedDictionary<string, SortedDictionary<string, string>>>();
    internal static readonly List<string> Names = new List<string>();

    internal static int Name(string name)
    {
        int index = Names.IndexOf(name);
        if (index < 0)
        {
            Names.Add(name);
            index = Names.Count - 1;
        }
        return index;
    }

    internal static void Save(int config)
    {
        var lines = new List<string>();
        foreach (var section in Contents[config])
        {
            lines.Add("[" + section.Key + "]");
            foreach (var key in section.Value)
                lines.Add(key.Key + "=" + key.Value);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Paths[config])));
        File.WriteAllLines(Paths[config], lines);
    }
}

public struct RSConfig
{
    public int config;

    static unsafe RSConfig* programConfig;

    // The program's own settings file; TORMERA_SETTINGS names another one.
    public static unsafe RSConfig* Instance()
    {
        string path = Environment.GetEnvironmentVariable("TORMERA_SETTINGS");
        if (string.IsNullOrEmpty(path))
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelsaTra", "Tormera.ini");
        if (programConfig == null || RSConfigFiles.Paths[programConfig->config] != path)
            programConfig = Open(path);
        return programConfig;
    }

    public static unsafe RSConfig* Open(string path)
    {
        var contents = new SortedDictionary<string, SortedDictionary<string, string>>();
        SortedDictionary<string, string> section = null;
        if (File.Exists(path))
        {
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                    contents[line.Substring(1, line.Length - 2)] = section = new SortedDictionary<string, string>();
                else if (section != null && line.IndexOf('=') > 0)
                    section[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            }
        }
        RSConfigFiles.Paths.Add(path);
        RSConfigFiles.Contents.Add(contents);
        return NativeHeap.New(new RSConfig { config = RSConfigFiles.Paths.Count - 1 });
    }

    public unsafe RSConfigSection* GetSection(string name)
    {
        if (!RSConfigFiles.Contents[config].ContainsKey(name))
            RSConfigFiles.Contents[config][name] = new SortedDictionary<string, string>();
        return NativeHeap.New(new RSConfigSection { config = config, name = RSConfigFiles.Name(name) });
    }
}

public struct RSConfigSection
{
    public int config;
    public int name;

    public unsafe RSConfigKey* GetKey(string keyName, string defaultValue)
    {
        var section = RSConfigFiles.Contents[config][RSConfigFiles.Names[name]];
        if (!section.ContainsKey(keyName))
            section[keyName] = defaultValue;
        return NativeHeap.New(new RSConfigKey { config = config, section = name, name = RSConfigFiles.Name(keyName) });
    }
}

public struct RSConfigKey
{
    public int config;
    public int section;
    public int name;

    public string GetString()
    {
        return RSConfigFiles.Contents[config][RSConfigFiles.Names[section]][RSConfigFiles.Names[name]];
    }

    public void SetString(string value)
    {
        RSConfigFiles.Contents[config][RSConfigFiles.Names[section]][RSConfigFiles.Names[name]] = value;
        RSConfigFiles.Save(config);
    }

    public int GetInt()
    {
        int value;
        return int.TryParse(GetString(), out value) ? value : 0;
    }

    public void SetInt(int value)
    {
        SetString(value.ToString());
    }
}
