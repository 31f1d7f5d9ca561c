/*
 * Contract for objects exposing current and maximum hit points and whether damage is shown.
 */
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IDamageable
    {
        void SetHp(float newHp);
        float GetMaxHp();
        float GetHp();
        bool NeedShowDamage();
    }
}
