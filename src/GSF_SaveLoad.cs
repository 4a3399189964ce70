using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace ConsoliDLL
{
    /// <summary>
    /// Saves SaveData.Instance as XML in the save folder, with a hash of the data, and loads it back
    /// only while that hash still matches.
    /// </summary>
    public static class GSF_SaveLoad
    {
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

        static string SavePath => Path.Combine(Application.persistentDataPath, "SaveData.xml");

        public static void SaveProgress()
        {
            SaveData.Instance.hashOfSaveData = null;
            SaveData.Instance.hashOfSaveData = Hash(SaveData.Instance);
            File.WriteAllText(SavePath, Write(SaveData.Instance));
        }

        /// <summary>
        /// A missing, unreadable or changed file gives a new SaveData.
        /// </summary>
        public static void LoadProgress()
        {
            SaveData.Instance = new SaveData();
            if (!File.Exists(SavePath)) return;
            try
            {
                var data = (SaveData)serializer.Deserialize(new StringReader(File.ReadAllText(SavePath)));
                string hash = data.hashOfSaveData;
                data.hashOfSaveData = null;
                if (hash == Hash(data))
                {
                    data.hashOfSaveData = hash;
                    SaveData.Instance = data;
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        static string Write(SaveData data)
        {
            var text = new StringWriter();
            serializer.Serialize(text, data);
            return text.ToString();
        }

        static string Hash(SaveData data)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Write(data))));
        }
    }
}
