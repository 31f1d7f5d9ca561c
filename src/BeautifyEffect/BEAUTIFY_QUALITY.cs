/*
 * Quality profile: Desktop by default, or Mobile.
 */
namespace BeautifyEffect
{
    public enum BEAUTIFY_QUALITY
    {
        Desktop,
        Mobile
    }
}
