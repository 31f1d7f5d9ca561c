/*
 * Help screen levels: categories, item list, or a selected item.
 */
namespace Assets.Scripts.UI.Menu
{
    public enum HelpScreenState
    {
        Categories,
        Items,
        SelectedItem
    }
}
