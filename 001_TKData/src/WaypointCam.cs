/*
 * Collects every Transform under this object, its own included, into the static array that FlyCam
 * follows. In the editor it refreshes that array and draws a solid and a wire sphere at each
 * point.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	
    public static Transform[] waypoints;
    public Color WaypointsColor = new Color(1, 0, 0, 1);
    public bool draw = true;
    void Awake()
    {
        waypoints = gameObject.GetComponentsInChildren<Transform>();
    }
    void OnDrawGizmos()
    {
        if(draw)
        {
            waypoints = gameObject.GetComponentsInChildren<Transform>();
            foreach(Transform child in waypoints)
            {
                Gizmos.color = WaypointsColor;
                Gizmos.DrawSphere(child.position, 1);
                Gizmos.color = WaypointsColor;
                Gizmos.DrawWireSphere(child.position, 6);
            }
        }
    }
}
