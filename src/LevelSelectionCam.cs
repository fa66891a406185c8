/*
 * Moves the camera along the child waypoints of one level's container under the selected track,
 * easing toward the current point, advancing when within 1 unit and wrapping back to the first
 * point after the last.
 */
using UnityEngine;

public class LevelSelectionCam : MonoBehaviour
{
    public GameObject container;
    float dist;
    int index;
    public GameObject[] tracks;
    public int levelNumber;

    void Start()
    {
        container = tracks[TrackSelection.trackNo].transform.GetChild(levelNumber).gameObject;
    }
    void Update()
    {
        dist = Vector3.Distance(transform.position, container.transform.GetChild(index).transform.position);
        if(dist <= 1)
        {
            index++;
        }

        if(index > container.transform.childCount-1)
        {
            index = 0;
        }

        // A Lerp by deltaTime covers that fraction of the remaining gap each frame, so the camera
        // slows as it nears each point.
        transform.position = Vector3.Lerp(transform.position, container.transform.GetChild(index).transform.position, Time.deltaTime);
        if(index < container.transform.childCount-1)
        {
            transform.LookAt(container.transform.GetChild(index + 1));
        }
    }
}
