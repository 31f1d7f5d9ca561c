/*
 * Holds what is saved for one scene (construction objects, ground items, garden beds and cars) and
 * converts it to and from a JSONObject. On read each list key is optional, and a missing key
 * leaves that list empty. On write all four keys are always emitted, as empty arrays when there is
 * nothing to store. The scene name is not part of the JSON; the caller supplies it when loading.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class SceneSaveModel
    {
        public string SceneName;
        public List<ConstructionObjectSaveModel> ConstructionObjects;
        public List<GroundItemSaveModel> GroundItems;
        public List<GardenBedSaveModel> GardenBeds;
        /// <summary>
        /// Only Cars is initialised at declaration. After the parameterless constructor the other
        /// three lists are null and must be assigned before GetSerializedJson iterates them.
        /// </summary>
        public List<CarSaveModel> Cars = new List<CarSaveModel>();
        /// <summary>
        /// SceneName comes from the caller because GetSerializedJson does not write it.
        /// </summary>
        public SceneSaveModel(JSONObject sceneSaveJsonObject, string sceneName)
        {
            SceneName = sceneName;
            ConstructionObjects = new List<ConstructionObjectSaveModel>();
            GroundItems = new List<GroundItemSaveModel>();
            GardenBeds = new List<GardenBedSaveModel>();
            Cars = new List<CarSaveModel>();
            // When the key exists its value is expected to be an array, and each element becomes
            // one model; otherwise the list stays empty.
            if (sceneSaveJsonObject.HasField("ConstructionObjects"))
            {
                foreach (var construction in sceneSaveJsonObject["ConstructionObjects"].list)
                {
                    ConstructionObjects.Add(new ConstructionObjectSaveModel(construction));
                }
            }
            if (sceneSaveJsonObject.HasField("GroundItems"))
            {
                foreach (var groundItem in sceneSaveJsonObject["GroundItems"].list)
                {
                    GroundItems.Add(new GroundItemSaveModel(groundItem));
                }
            }
            if (sceneSaveJsonObject.HasField("GardenBeds"))
            {
                foreach (var gardenBed in sceneSaveJsonObject["GardenBeds"].list)
                {
                    GardenBeds.Add(new GardenBedSaveModel(gardenBed));
                }
            }
            if (sceneSaveJsonObject.HasField("Cars"))
            {
                foreach (var item in sceneSaveJsonObject["Cars"].list)
                {
                    Cars.Add(new CarSaveModel(item));
                }
            }
        }
        public SceneSaveModel() { }
        /// <summary>
        /// Writes one array per list, serializing each element with its own GetSerializedJson and
        /// keeping list order.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            JSONObject constructionsObjectJSON = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var construction in ConstructionObjects)
            {
                constructionsObjectJSON.Add(construction.GetSerializedJson());
            }
            saveJsonObject.AddField("ConstructionObjects", constructionsObjectJSON);

            JSONObject groundItems = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var groundItem in GroundItems)
            {
                groundItems.Add(groundItem.GetSerializedJson());
            }
            saveJsonObject.AddField("GroundItems", groundItems);

            JSONObject gardenBeds = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var gardenBed in GardenBeds)
            {
                gardenBeds.Add(gardenBed.GetSerializedJson());
            }
            saveJsonObject.AddField("GardenBeds", gardenBeds);

            JSONObject cars = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var car in Cars)
            {
                cars.Add(car.GetSerializedJson());
            }
            saveJsonObject.AddField("Cars", cars);
            return saveJsonObject;
        }
    }
}
