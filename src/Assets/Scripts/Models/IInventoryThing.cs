/*
 * Contract for objects whose inventory contents are read and replaced as a whole list.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models
{
    public interface IInventoryThing
    {
        List<InventoryBase> GetInventoryList();

        void SetInventoryList(List<InventoryBase> inventoryList);
    }
}
