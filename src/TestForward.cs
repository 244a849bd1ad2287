using UnityEngine;

/// <summary>
/// Moves its object forward at 10 units per second every frame.
/// </summary>
public class TestForward : MonoBehaviour
{

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space, where forward is the object's own facing.
        transform.Translate(Vector3.forward * Time.deltaTime * 10.0f);
    }
}
