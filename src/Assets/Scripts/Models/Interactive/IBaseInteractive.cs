/*
 * Contract for usable world objects, with a global id, owning GameObject, single-use flag, and Use
 * taking an optional player.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public interface IBaseInteractive
    {
        GameObject MainGameObject { get; set; }

        int GlobalId { get; set; }

        bool OneTimeUse { get; set; }

        bool Use(PlayerViewController pvc = null);
        bool IsUsing();
    }
}
