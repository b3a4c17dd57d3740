/*
 * Shared base that gives derived objects a lifetime value and a Y-axis spin applied per call.
 */
using UnityEngine;

public class Object : MonoBehaviour
{
    public float destroyTime;
    public float revolveSpeed;
    public void Revolve()
    {
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, revolveSpeed, 0));
    }
}
