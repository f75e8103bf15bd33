// Replacement for Code Stage's Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes), not that
// library: ObscuredPrefs keeps the saved values in memory and, on Save, in one plain file in the
// user's local application-data folder, read back at the next start. Nothing is obscured or encoded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static readonly string file = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ObscuredPrefs.txt");
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static bool GetBool(string key) => GetInt(key) != 0;

        public static void SetBool(string key, bool value) => values[key] = value ? 1 : 0;

        /// <summary>
        /// Unlike the library, which writes each Set through PlayerPrefs as it is made, values
        /// reach the file only here. The host calls Save when Main ends.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values.Clear();
            if (File.Exists(file))
                File.Delete(file);
        }
    }

    public struct ObscuredInt
    {
        int value;

        public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
        public static implicit operator int(ObscuredInt v) => v.value;
        public static ObscuredInt operator ++(ObscuredInt v) => v.value + 1;

        public override string ToString() => value.ToString();
    }

    public struct ObscuredFloat
    {
        float value;

        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { value = v };
        public static implicit operator float(ObscuredFloat v) => v.value;

        public override string ToString() => value.ToString();
    }
}
