/*
 * Stops this object's Animator once either factory reference is missing or destroyed.
 */
using UnityEngine;

public class factoryConveyor : MonoBehaviour
{
    public GameObject factoryLeft;
    public GameObject factoryRight;

    // Update is called once per frame
    void Update()
    {
        if (factoryLeft == null || factoryRight == null)
        {
            GetComponent<Animator>().speed = 0;
        }
    }
}
