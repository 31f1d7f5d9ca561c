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

        private float x;
        private float val;

        void Update()
        {
            if (_shake)
            {
                if(x >= 1.0f)
                    _shake = false;
                x += 0.1f;
                val = Curve.Evaluate(x * speed);
                var currentAngles = ShakedCamera.transform.localEulerAngles;
                ShakedCamera.transform.localEulerAngles = new Vector3(currentAngles.x, currentAngles.y, val);
            }
            else
                x = 0.0f;
        }

        public void Shake()
        {
            _shake = true;
        }
    }
}
