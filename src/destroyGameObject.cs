using UnityEngine;

public class destroyGameObject : MonoBehaviour
{
    public float time = 0;

    // Update is called once per frame
    void Update()
    {
        // Re-scheduling every frame is harmless since the object is destroyed at the earliest
        // scheduled time.
        Destroy(gameObject, time);
    }
}
