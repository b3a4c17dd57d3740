using UnityEngine;

/// <summary>
/// Spins about Z by revolveSpeed degrees each frame, so speed depends on frame rate.
/// </summary>
public class Light : MonoBehaviour
{

    public float revolveSpeed;
    void Revolve()
    {
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 0, revolveSpeed));
    }
    // Update is called once per frame
    void Update()
    {
        Revolve();
    }
}
