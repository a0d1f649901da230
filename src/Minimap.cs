/*
 * Unparents itself on wake, locks a fixed rotation, then copies its former parent's position every
 * half second while enabled.
 */
using UnityEngine;

public class Minimap : MonoBehaviour
{
	Transform target;

    void Awake()
    {
        target = transform.parent;
        // After detaching, the parent's turning no longer rotates this view.
        transform.parent = null;
        transform.eulerAngles = new Vector3(-90f, 180f,  0f);
    }

    void OnEnable ()
    {
        InvokeRepeating("SetPosition", 0f, 0.5f);
    }

    void SetPosition ()
    {
        transform.position = target.position;
    }

    void OnDisable ()
    {
        CancelInvoke("SetPosition");
    }
}
