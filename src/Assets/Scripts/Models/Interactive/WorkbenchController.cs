/*
 * Checks the player's distance to this workbench after a first one-second delay and then every two
 * seconds, and registers or unregisters the workbench with the player.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class WorkbenchController : MonoBehaviour
    {
        private Transform _cachedTransform;
        private PlayerViewController _pvc;
        private float _updateTimer;

        private void Start()
        {
            _cachedTransform = transform;

            _pvc = FindObjectOfType<GameManager>().LevelManager.Player;
            _updateTimer = 1f;
        }

        private void Update()
        {
            if (_updateTimer > 0)
            {
                _updateTimer -= Time.deltaTime;
            }
            else
            {
                float distance = (_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude;
                // A squared distance below 9 means closer than 3 units; at exactly 3 units the
                // squared value is 9, so the workbench is unset.
                if (distance < 9f)
                {
                    _pvc.SetWorkbench(this);
                }
                else
                {
                    _pvc.UnsetWorkbench(this);
                }
                _updateTimer = 2f;
            }
        }
    }
}
