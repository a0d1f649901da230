// Stand-in for TOD_Time of the Time of Day sky package, not its source: the hour of the day,
// moving on as frames pass, saved by SavePrefs and read back when the level starts.
using UnityEngine;

public class TOD_Time : MonoBehaviour
{
    public float hour = 12;
    public float dayLengthInMinutes = 30;

    void Awake ()
    {
        hour = PlayerPrefs.GetFloat("TimeOfDay", hour);
    }

    void Update ()
    {
        hour = (hour + Time.deltaTime*24/(dayLengthInMinutes*60)) % 24;
    }

    public void SavePrefs ()
    {
        PlayerPrefs.SetFloat("TimeOfDay", hour);
    }
}
