/*
 * Names each loadable reference data set, such as quests, items, plants, game settings, daily
 * bonuses and animals.
 */
namespace Assets.Scripts.Controllers.GameReferences
{
    public enum ReferencesNames
    {
        Quests,
        Paths,
        MoneyShop,
        Items,
        PlayerInitialData,
        TestConfiguration,
        ProducerTemplates,
        PlantsData,
        GameSettingsPresets,
        SaveGameTest,
        GameWorldTimeData,
        DailyBonus,
        Animals
    }
}
