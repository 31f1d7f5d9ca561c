/*
 * Rolls a camera around its forward axis along an animation curve after Shake is called. The curve
 * is stepped by 0.1 per frame rather than by elapsed time, so one shake lasts about ten frames.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    public class CameraShaking : MonoBehaviour
    {
        public Camera ShakedCamera;
        public AnimationCurve Curve;
        [Range(0f, 2f)]
        public float speed = 1.0f;
        public bool _shake;

        private float _curveTime;
        private float _rollAngle;

        void Update()
        {
            if (_shake)
            {
                // The flag clears here, but this frame still applies one more step, and the roll
                // angle is not reset when shaking ends.
                if(_curveTime >= 1.0f)
                    _shake = false;
                _curveTime += 0.1f;
                _rollAngle = Curve.Evaluate(_curveTime * speed);
                var currentAngles = ShakedCamera.transform.localEulerAngles;
                ShakedCamera.transform.localEulerAngles = new Vector3(currentAngles.x, currentAngles.y, _rollAngle);
            }
            else
                _curveTime = 0.0f;
        }

        public void Shake()
        {
            _shake = true;
        }
    }
}
