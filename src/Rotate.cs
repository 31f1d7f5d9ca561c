/*
 * Spins the object about Y at 100 degrees per second from its starting rotation, overwriting any
 * other rotation change each frame.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Vector3 angle;

    private void Start()
    {
        this.angle = this.transform.eulerAngles;
    }

    private void Update()
    {
        ref var currentAngle = ref this.angle;
        float num = currentAngle.y + (Time.deltaTime * 100f);
        currentAngle.y = num;
        this.transform.eulerAngles = this.angle;
    }
}
