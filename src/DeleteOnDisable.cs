/*
 * Destroys its whole game object as soon as this component is disabled.
 */
using UnityEngine;

public class DeleteOnDisable : MonoBehaviour
{
    void OnDisable()
    {
        Destroy(gameObject);
    }
}
