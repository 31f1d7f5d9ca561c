namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// A zone where animals are placed (AnimalSpawnPlacer.SpawnZone).
    /// </summary>
    public class AnimalsSpawnZone : SpawnZone
    {
    }
}
