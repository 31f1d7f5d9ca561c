/*
 * Holds one player's save state and converts it to and from a JSONObject. The JSON constructor
 * reads each scalar through MyJsonHelper, passing a fallback value as the third argument. It hands
 * the inventory and learned-items sub-objects to their own save models. GetSerializedJson writes
 * the same keys the constructor reads, in a different order. Since reading is by key name, the
 * order does not matter for a round trip.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class PlayerSaveModel
    {
        public int SaveVersion;
        public float CurrentCycleTime;
        public int CurrentGameDay;
        public DateTime LogoutTs;
        public int TotalSecondsPlayed;
        public int LastAirDropDay;
        public string CurrentScene;
        public Vector3 Position;
        public Vector3 Rotation;
        public Dictionary<string, float> Stats;
        public Dictionary<string, float> Skills;
        public PlayerInventorySaveModel PlayerInventory;
        /// <summary>
        /// Starts as an empty list so an instance made with the parameterless constructor can still
        /// serialize LearnedItems; the JSON constructor replaces it.
        /// </summary>
        public ListItemBaseSaveModel LearnedItems = new ListItemBaseSaveModel(new List<string>());
        public PlayerSaveModel(JSONObject jsonObj)
        {
            SaveVersion = MyJsonHelper.GetIntField(jsonObj, "SaveVersion", 1);
            CurrentScene = MyJsonHelper.GetStringField(jsonObj, "CurrentScene", "SmallIsland");
            CurrentCycleTime = MyJsonHelper.GetFloatField(jsonObj, "CurrentCycleTime", 450f);
            CurrentGameDay = MyJsonHelper.GetIntField(jsonObj, "CurrentGameDay", 122);
            // The timestamp is stored as DateTime.ToString text and read back with DateTime.Parse,
            // both using the current culture. The fallback is the current local time as text, so a
            // save without LogoutTs parses as the moment of loading.
            LogoutTs = DateTime.Parse(MyJsonHelper.GetStringField(jsonObj, "LogoutTs", DateTime.Now.ToString()));
            TotalSecondsPlayed = MyJsonHelper.GetIntField(jsonObj, "TotalSecondsPlayed", 0);
            LastAirDropDay = MyJsonHelper.GetIntField(jsonObj, "LastAirDropDay", 0);
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            Stats = MyJsonHelper.GetDictStringFloat(jsonObj, "Stats");
            Skills = MyJsonHelper.GetDictStringFloat(jsonObj, "Skills");
            PlayerInventory = new PlayerInventorySaveModel(jsonObj["PlayerInventory"]);
            LearnedItems = new ListItemBaseSaveModel(jsonObj["LearnedItems"]);
        }
        /// <summary>
        /// Leaves every field unset except LearnedItems. PlayerInventory must be assigned before
        /// GetSerializedJson, which calls it directly.
        /// </summary>
        public PlayerSaveModel() { }
        /// <summary>
        /// PlayerInventory and LearnedItems are serialized by calling their own GetSerializedJson,
        /// so both must be non-null here.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("SaveVersion", SaveVersion);
            saveJsonObject.AddField("CurrentCycleTime", CurrentCycleTime);
            saveJsonObject.AddField("CurrentGameDay", CurrentGameDay);
            saveJsonObject.AddField("LogoutTs", LogoutTs.ToString());
            saveJsonObject.AddField("TotalSecondsPlayed", TotalSecondsPlayed);
            saveJsonObject.AddField("LastAirDropDay", LastAirDropDay);
            saveJsonObject.AddField("CurrentScene", CurrentScene);
            MyJsonHelper.AddVector3(saveJsonObject, Position, "Position");
            MyJsonHelper.AddVector3(saveJsonObject, Rotation, "Rotation");
            MyJsonHelper.AddDictionaryStringFloat(saveJsonObject, Stats, "Stats");
            MyJsonHelper.AddDictionaryStringFloat(saveJsonObject, Skills, "Skills");
            saveJsonObject.AddField("PlayerInventory", PlayerInventory.GetSerializedJson());
            saveJsonObject.AddField("LearnedItems", LearnedItems.GetSerializedJson());
            return saveJsonObject;
        }
    }
}
