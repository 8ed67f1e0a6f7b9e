/*
 * Base class whose Unity Update calls the subclass's ManagedUpdate once per frame.
 */
using UnityEngine;

public abstract class ManagedBehaviour : MonoBehaviour
{
    void Update()
    {
        ManagedUpdate();
    }

    public abstract void ManagedUpdate();
}
