namespace Assets.Scripts.Models.SaveModels
{
    // Scenes read their saved cars and write them back as read; no car data is used yet.
    public class CarSaveModel
    {
        private readonly JSONObject _json;

        public CarSaveModel(JSONObject jsonObj) { _json = jsonObj; }

        public JSONObject GetSerializedJson() { return _json; }
    }
}
