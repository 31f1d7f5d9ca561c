/*
 * Stores the player's position and rotation when it is constructed, and Respawn moves the player
 * back to them. PlayerViewController builds it during Init, so the spawn point is the player's
 * pose at that moment. Only the transform is reset.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    // Brings the player back to where the level started them, e.g. when stuck.
    public class RespawnController
    {
        private readonly PlayerViewController _player;
        private readonly Vector3 _spawnPosition;
        private readonly Quaternion _spawnRotation;

        public RespawnController(PlayerViewController player)
        {
            _player = player;
            _spawnPosition = player.CachedTransform.position;
            _spawnRotation = player.CachedTransform.rotation;
        }

        public void Respawn()
        {
            _player.CachedTransform.position = _spawnPosition;
            _player.CachedTransform.rotation = _spawnRotation;
        }
    }
}
