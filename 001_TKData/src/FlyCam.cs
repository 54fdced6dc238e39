/*
 * Moves this object along WaypointCam.waypoints every frame. It turns smoothly toward the current
 * waypoint and always moves along its own forward axis. Once the waypoint is within magnitudeMax,
 * it targets the next one, wrapping to the first after the last.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
    public float rotateSpeed = 1;
    public float moveSpeed = 10.0f;
    public float magnitudeMax = 10.0f;
    private int currentWaypoint =0;
    void Update()
    {
        if(WaypointCam.waypoints.Length >0)
        //Rotate Camera
        {
            Vector3 localTarget = transform.InverseTransformPoint(new Vector3( WaypointCam.waypoints[currentWaypoint].position.x , WaypointCam.waypoints[currentWaypoint].position.y ,  WaypointCam.waypoints[currentWaypoint].position.z));
            Vector3 target = new Vector3( WaypointCam.waypoints[currentWaypoint].position.x , WaypointCam.waypoints[currentWaypoint].position.y ,  WaypointCam.waypoints[currentWaypoint].position.z);
            Quaternion targetRotation = Quaternion.LookRotation(target - transform.position);
            // Slerp by deltaTime × rotateSpeed turns a share of the remaining angle each frame,
            // while the forward move never stops, so the path curves toward the waypoint.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        
            //Move Forward
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            transform.position += forward * moveSpeed * Time.deltaTime;
            // localTarget is the waypoint in this object's local space, so its magnitude is the
            // distance in local units; with magnitudeMax 10, a waypoint 8 away counts as reached.
            if(localTarget.magnitude < magnitudeMax)
            {
                currentWaypoint++;
            
                // After the last waypoint it returns to index 0 and loops.
                if(currentWaypoint >= WaypointCam.waypoints.Length )
                {
                    currentWaypoint = 0;
                }
            }
        }
    }
}
