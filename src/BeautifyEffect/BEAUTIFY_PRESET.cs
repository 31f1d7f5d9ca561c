/*
 * Effect strength presets spaced by tens, with Custom set at 999.
 */
namespace BeautifyEffect
{
    public enum BEAUTIFY_PRESET
    {
        Disabled,
        Soft = 10,
        Medium = 20,
        Strong = 30,
        Exaggerated = 40,
        Custom = 999
    }
}
