/*
 * Keeps the camera above and behind the Player-tagged object; the distance comes from PlayerPrefs
 * at Start and is saved back by SaveStats.
 */
using UnityEngine;

public class CameraBack : MonoBehaviour
{
    public float distance = 8;
    Transform target;

    void Start ()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        distance = PlayerPrefs.GetFloat("CameraDistance", distance);
    }

    void Update ()
    {
        // With the default distance 8 the offset is (0, 4, -8).
        transform.position = target.position + new Vector3(0, distance/2, -distance);
    }

    public void SaveStats ()
    {
        PlayerPrefs.SetFloat("CameraDistance", distance);
    }
}
