/*
 * Spawns and tracks a flock. Init creates flockSize copies of the prefab and, for each copy,
 * disables its own FlockController, enables its Flock and points that Flock back here. It then
 * places the copy at a random spot away from earlier members and moves it under this object's
 * parent. Update averages member positions and velocities into flockCenter and flockVelocity,
 * which every Flock reads when it steers.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlockController : MonoBehaviour
{
	public float minVelocity = 1;				//Min velocity
	public float maxVelocity = 8;				//Max velocity
	public int flockSize = 5;					//Flock size
	public float centerWeight = 1;				//Center Weight
	public float velocityWeight = 1;			//Velocit Weight
	public float separationWeight = 1;			//Separation Weight
	public float followWeight = 1;				//Follow Weight
	public float randomizeWeight = 1;			//Randomize Weight
	public GameObject prefab;					//Flock prefab
	public Transform target;               	 	//Target to follow

	internal Vector3 flockCenter;				//Flock center
	internal Vector3 flockVelocity;				//Flock velocity
	public List<GameObject> flockList = new List<GameObject>(); //List of flock

	public void Init()
	{
		for(var i = 0; i < flockSize; ++i)
		{
            GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
			instance.GetComponent<FlockController>().enabled = false;
			instance.GetComponent<Flock>().enabled = true;
			instance.GetComponent<Flock>().controller = this;

            SelectAvailablePlace(instance.transform);

			instance.transform.parent = this.transform.parent;
			instance.transform.rotation = this.transform.rotation;
			
			flockList.Add(instance);
		}
	}

	void Update()
	{
        Vector3 center = Vector3.zero;
        Vector3 velocity = Vector3.zero;
		for(var i = 0; i < flockList.Count; ++i)
		{
			center += flockList[i].transform.localPosition;
			velocity += flockList[i].rigidbody.velocity;
		}
		// Both sums are divided by flockSize, so they are true averages only while flockList holds
		// flockSize members.
		flockCenter = center / flockSize;
		flockVelocity = velocity / flockSize;
    }

    void SelectAvailablePlace(Transform newBorn)
    {
        bool placeSelected = false;

        newBorn.parent=this.transform;

        while (!placeSelected)
        {
            // Candidate spots lie on a ring in the local XZ plane, 50 to 100 units from the
            // controller, at any angle around the full circle of 2π radians.
            float newDistance =UnityEngine.Random.Range(50f,100f);
            float newAngle = UnityEngine.Random.Range(0,6.2831855f);

            newBorn.localPosition = new Vector3(newDistance * Mathf.Cos(newAngle), 0,
                                                newDistance * Mathf.Sin(newAngle));

            int i = 0;
            for (; i < flockList.Count; ++i)
            {
                // 2500 is 50 squared, so a candidate is rejected when any existing member is
                // within 50 world units. The loop retries with no limit until a candidate passes.
                if (Vector3.SqrMagnitude(flockList[i].transform.position - newBorn.position) < 2500)
                    break;
            }

            if (i == flockList.Count)
                placeSelected = true;
        }
    }
}
