using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace Assets.Scripts.Controllers.GameReferences
{
    /// <summary>
    /// The reference data sets, by name: the ones that ship with the game (Resources/References/NAME),
    /// or a newer set downloaded from the server into LocalRefsPath (a zip of NAME.json files).
    /// </summary>
    public class ReferencesManager
    {
        public Dictionary<string, string> References = new Dictionary<string, string>();

        public bool _savedGameDebug;

        public int RemoteRefVersion { get; set; }

        public int BuildVersion
        {
            get { return 1; }
        }

        public string LocalRefsPath
        {
            get { return Path.Combine(Application.persistentDataPath, "references.zip"); }
        }

        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Loads the data that ships with the game when forced; otherwise leaves the choice to the server's version.
        /// </summary>
        public bool LoadReferencesDevMode(bool forced)
        {
            if (!forced)
                return false;
            foreach (ReferencesNames name in Enum.GetValues(typeof(ReferencesNames)))
            {
                var text = Resources.Load<TextAsset>("References/" + name);
                if (text != null)
                    References[name.ToString()] = text.text;
            }
            Debug.Log("References loaded from the game's own data: " + References.Count);
            return true;
        }

        public void LoadLocalReferences()
        {
            using (var zip = ZipFile.OpenRead(LocalRefsPath))
            {
                foreach (var entry in zip.Entries)
                {
                    using (var reader = new StreamReader(entry.Open()))
                    {
                        References[Path.GetFileNameWithoutExtension(entry.Name)] = reader.ReadToEnd();
                    }
                }
            }
            Debug.Log("References loaded from " + LocalRefsPath + ": " + References.Count);
        }

        public string GetReference(ReferencesNames name)
        {
            string text;
            return References.TryGetValue(name.ToString(), out text) ? text : null;
        }
    }
}
