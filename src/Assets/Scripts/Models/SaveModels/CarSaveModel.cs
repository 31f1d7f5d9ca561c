namespace Assets.Scripts.Models.SaveModels
{
    // Scenes read their saved cars, but no car data is written or used yet.
    public class CarSaveModel
    {
        public CarSaveModel(JSONObject jsonObj) { }
    }
}
