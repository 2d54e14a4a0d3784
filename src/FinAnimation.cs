/*
 * Removes its own object 1.02 seconds after Start.
 */
using UnityEngine;

public class FinAnimation : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 1.02f);
    }

    void Update()
    {
        
    }
}
