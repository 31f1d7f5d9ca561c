/*
 * Marks a body of water. It switches between a high-quality and an older water mesh by quality
 * setting, and reacts to colliders crossing its trigger. A hook flying forward stops at the water,
 * a player's body toggles in-water mode on the player's head object, and a head collider toggles
 * its underwater state. FishSpawnController also looks for this component on ray hits to decide
 * where fish may be placed.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WaterVolumeController : MonoBehaviour
    {
        public MeshRenderer WaterMeshHiQuality;
        public MeshRenderer WaterMeshOld;
        public AQUAS_Reflection ReflectionScript;

        private bool _hiQualityWater;
        private bool _enableReflections;

        public void SetWaterQuality(int waterQuality)
        {
            // Zero selects the older mesh; any other value, including a negative one, selects the
            // high-quality mesh. Exactly one of the two is left active.
            if (waterQuality == 0)
            {
                _hiQualityWater = false;
            }
            else
            {
                _hiQualityWater = true;
            }

            WaterMeshOld.gameObject.SetActive(!_hiQualityWater);
            WaterMeshHiQuality.gameObject.SetActive(_hiQualityWater);
        }

        private void OnTriggerEnter(Collider otherCollider)
        {
            var projectile = otherCollider.GetComponent<HookFlightController>();
            // Only a hook still flying forward is stopped. The early return keeps that collider
            // out of the player checks below.
            if(projectile != null && projectile.HookState == HookState.FlyForward)
            {
                projectile.SetHookState(HookState.EndPoint);
                return;
            }

            var pvc = otherCollider.GetComponent<PlayerViewController>();

            if (pvc != null)
            {
                // The player's body collider switches in-water mode on the head object found among
                // its children, so the player must have a PlayerHeadObject child or this throws.
                pvc.GetComponentInChildren<PlayerHeadObject>().InWaterMode(true);
            }

            var dummyPlayerHeadObject = otherCollider.GetComponent<DummyPlayerHeadObject>();
            // Dummy heads stop here, so only a real head object is put underwater.
            if (dummyPlayerHeadObject != null)
            {
                return;
            }

            // The head's own collider entering the water switches it to underwater.
            var playerHeadObject = otherCollider.GetComponent<PlayerHeadObject>();
            if (playerHeadObject != null)
            {
                playerHeadObject.UnderWater(true);
            }
        }

        private void OnTriggerExit(Collider otherCollider)
        {
            // Exit mirrors enter for the player body and head; hooks are not handled on exit.
            var pvc = otherCollider.GetComponent<PlayerViewController>();
            if (pvc != null)
            {
                pvc.GetComponentInChildren<PlayerHeadObject>().InWaterMode(false);
            }

            var dummyPlayerHeadObject = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (dummyPlayerHeadObject != null)
            {
                return;
            }

            var playerHeadObject = otherCollider.GetComponent<PlayerHeadObject>();
            if (playerHeadObject != null)
            {
                playerHeadObject.UnderWater(false);
            }
        }

        private void EnableWaterMesh(bool enableMesh)
        {
            if (_hiQualityWater)
            {
                var waterMeshTransform = WaterMeshHiQuality.transform;
                var meshAngles = waterMeshTransform.localEulerAngles;
                var rqw = WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();

                if (enableMesh)
                {
                    meshAngles.z = 0f;
                    rqw.renderQueueIndex = 2800;
                    RenderSettings.fog = false;
                    WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
                    var newpos = WaterMeshHiQuality.gameObject.transform.localPosition;
                    newpos.y -= 0.3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = newpos;
                }
                else
                {
                    meshAngles.z = 180f;
                    rqw.renderQueueIndex = -1;
                    RenderSettings.fogMode = FogMode.Linear;
                    RenderSettings.fogStartDistance = 0;
                    RenderSettings.fogEndDistance = 20;
                    RenderSettings.fogColor = new Color(0.1f, 0.3f, 0.4f, 1);
                    RenderSettings.fog = true;
                    WaterMeshHiQuality.material.SetFloat("Density", 0.25f);
                    var newpos = WaterMeshHiQuality.gameObject.transform.localPosition;
                    newpos.y += 0.3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = newpos;
                }

                WaterMeshHiQuality.gameObject.transform.localEulerAngles = meshAngles;
            }
            else
            {
                WaterMeshOld.enabled = enableMesh;
            }
        }

        private void OnDestroy()
        {
        }
    }
}
