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
        this.angle.y += Time.deltaTime * 100f;
        this.transform.eulerAngles = this.angle;
    }
}
