/*
 * Building-piece item model read from JSON. The constructor places it in the Construction craft
 * category and marks it selectable. GetModel reads the shared item fields, a prefab and a template
 * prefab name, and a construction_type string mapped to ConstructionObjectType. It also reads an
 * optional list of 3D positions.
 */
namespace Assets.Scripts.Models.Items
{
    using System.Collections.Generic;
    using Controllers;
    using UnityEngine;
    using WorkWithFiles;

    public class ItemConstruction : ItemBase
    {
        /// <summary>
        /// This field hides ItemBase.Prefab, so the value GetModel reads is seen only through an
        /// ItemConstruction reference; ItemBase.Prefab stays null.
        /// </summary>
        public string Prefab;

        /// <summary>
        /// Read from template_prefab; this class declares it with no counterpart in ItemBase.
        /// </summary>
        public string TemplatePrefab;

        public ConstructionObjectType ConstructionType;

        public List<Vector3> Positions;

        public ItemConstruction() : base()
        {
            this.CraftCategory = CraftCategory.Construction;
            // Overrides the base default of false.
            this.IsSelectable = true;
        }

        public static ItemConstruction GetModel(JSONObject jsonObj)
        {
            // Category and selectability come from the constructor; GetModel reads neither from
            // JSON.
            ItemConstruction retVal = new ItemConstruction();

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");
            retVal.Prefab = jsonObj.GetStringField("prefab");
            retVal.TemplatePrefab = jsonObj.GetStringField("template_prefab");

            string localizedDesc = jsonObj.GetStringField("localized_description");
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                retVal.LocalizedDescription = localizedDesc;
            }

            retVal.ShopPrice = new Controllers.LockedData.LockedInt();
            retVal.ShopPrice.Value = jsonObj.GetIntField("shop_price");
            retVal.CraftTime = jsonObj.GetFloatField("craft_time");
            retVal.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn");
            retVal.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points");
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.IsStackable = jsonObj.GetBoolField("is_stackable");
            // Read without the extra argument that ReadCommonFields passes, so the constructor's 1
            // is replaced by whatever GetIntField returns.
            retVal.MaxInSlot = jsonObj.GetIntField("max_in_slot");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            // Each value is matched exactly and case-sensitively in an else-if chain, so at most
            // one branch runs. An unmatched or missing value leaves ConstructionType at the enum's
            // default value, because no branch assigns it.
            string constructionType = jsonObj.GetStringField("construction_type");
            if (constructionType == "foundation")
            {
                retVal.ConstructionType = ConstructionObjectType.Foundation;
            }
            else if (constructionType == "wall")
            {
                retVal.ConstructionType = ConstructionObjectType.Wall;
            }
             else if (constructionType == "wall_window")
            {
                retVal.ConstructionType = ConstructionObjectType.WallWindow;
            }
            else if (constructionType == "wall_door")
            {
                retVal.ConstructionType = ConstructionObjectType.WallDoor;
            }
            else if (constructionType == "stairs")
            {
                retVal.ConstructionType = ConstructionObjectType.Stairs;
            }
            else if (constructionType == "ceiling")
            {
                retVal.ConstructionType = ConstructionObjectType.Ceiling;
            }
            else if (constructionType == "foundation_rounded")
            {
                retVal.ConstructionType = ConstructionObjectType.FoundationRounded;
            }
            else if (constructionType == "roof_edge")
            {
                retVal.ConstructionType = ConstructionObjectType.RoofEdge;
            }
            else if (constructionType == "roof_corner")
            {
                retVal.ConstructionType = ConstructionObjectType.RoofCorner;
            }
            else if (constructionType == "roof_corner_inner")
            {
                retVal.ConstructionType = ConstructionObjectType.RoofCornerInner;
            }
            else if (constructionType == "roof_flat")
            {
                retVal.ConstructionType = ConstructionObjectType.RoofFlat;
            }
            else if (constructionType == "foundation_stairs")
            {
                retVal.ConstructionType = ConstructionObjectType.StairsFoundation;
            }
            else if (constructionType == "foundation_stairs_triangle")
            {
                retVal.ConstructionType = ConstructionObjectType.StairsFoundationTriangle;
            }
            else if (constructionType == "wall_half")
            {
                retVal.ConstructionType = ConstructionObjectType.WallHalf;
            }
            else if (constructionType == "foundation_fence_rounded")
            {
                retVal.ConstructionType = ConstructionObjectType.FoundationFenceRounded;
            }
            else if (constructionType == "foundation_fence")
            {
                retVal.ConstructionType = ConstructionObjectType.FoundationFence;
            }
            else if (constructionType == "pillar")
            {
                retVal.ConstructionType = ConstructionObjectType.Pillar;
            }
            else if (constructionType == "door")
            {
                retVal.ConstructionType = ConstructionObjectType.Door;
            }

            // Positions stays null when the key is absent, and becomes an empty list when the
            // array is empty.
            if (jsonObj.HasField("positions"))
            {
                retVal.Positions = new List<Vector3>();
                var list = jsonObj["positions"].list;
                foreach (var item in list)
                {
                    // Each entry is read as three numbers; for example [1.5, 0, -2] becomes
                    // Vector3(1.5, 0, -2). Any element after the third is ignored.
                    Vector3 pos = new Vector3(item[0].f, item[1].f, item[2].f);
                    retVal.Positions.Add(pos);
                }
            }

            return retVal;
        }
    }
}
