/*
 * Destroys any object whose collider enters this object's trigger, without filtering.
 */
using UnityEngine;

public class DestroyOnContact : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
