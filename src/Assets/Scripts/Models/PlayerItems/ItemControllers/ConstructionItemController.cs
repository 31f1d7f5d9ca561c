using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class ConstructionItemController : BaseItemController
    {
        private const float RotationStep = 90f;

        private CurrentConstructionType _currentConstructionType = CurrentConstructionType.Foundation;

        // The turn around the vertical axis that the next placed part gets.
        public float CurrentRotation { get; private set; }

        public CurrentConstructionType GetCurrentConstructionType()
        {
            return _currentConstructionType;
        }

        public void SetCurrentConstructionType(CurrentConstructionType constructionType)
        {
            _currentConstructionType = constructionType;
        }

        public void Rotate()
        {
            CurrentRotation = (CurrentRotation + RotationStep) % 360f;
        }

        // The construction item that the current type builds, or null for the modes that build
        // nothing.
        public ItemBase GetCurrentConstructionItem()
        {
            ConstructionObjectType objectType;
            switch (_currentConstructionType)
            {
                case CurrentConstructionType.Foundation:
                    objectType = ConstructionObjectType.Foundation;
                    break;
                case CurrentConstructionType.Wall:
                    objectType = ConstructionObjectType.Wall;
                    break;
                case CurrentConstructionType.WallWindow:
                    objectType = ConstructionObjectType.WallWindow;
                    break;
                case CurrentConstructionType.Stairs:
                    objectType = ConstructionObjectType.Stairs;
                    break;
                case CurrentConstructionType.Floor:
                    objectType = ConstructionObjectType.Ceiling;
                    break;
                case CurrentConstructionType.Pillar:
                    objectType = ConstructionObjectType.Pillar;
                    break;
                default:
                    return null;
            }

            foreach (var item in ModelsData.AllItems.Values)
            {
                var construction = item as ItemConstruction;
                if (construction != null && construction.ConstructionType == objectType)
                {
                    return construction;
                }
            }
            return null;
        }
    }
}
