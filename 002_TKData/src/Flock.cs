/*
 * Steers one flock member each frame. It adds a pull toward the flock center, a pull toward the
 * flock's average velocity, a push away from every other member and a random unit vector, each
 * weighted by the controller. The result, scaled by frame time, replaces the rigidbody velocity,
 * which is then clamped between the controller's minimum and maximum speed.
 */
using UnityEngine;

public class Flock : MonoBehaviour
{
	internal FlockController controller;

	void Update()
	{
		if(controller)
		{
			Vector3 velocity = steer() * Time.deltaTime;
			if(velocity != Vector3.zero)
				rigidbody.velocity = velocity;

			float speed = rigidbody.velocity.magnitude;
			if(speed > controller.maxVelocity)
			{
				rigidbody.velocity = rigidbody.velocity.normalized * controller.maxVelocity;
			}
			else if(speed < controller.minVelocity)
			{
				rigidbody.velocity = rigidbody.velocity.normalized * controller.minVelocity;
			}
		}
	}

    Vector3 steer()
    {
        Vector3 center = controller.flockCenter - transform.localPosition;
        Vector3 velocity = controller.flockVelocity - rigidbody.velocity;

        Vector3 separation = Vector3.zero;
        var flockList = controller.flockList;
        for (int i = 0; i < flockList.Count; i++)
        {
            if (flockList[i] != this.gameObject)
            {
                Vector3 relativePos = transform.localPosition - flockList[i].transform.localPosition;

                // Dividing by the squared distance makes the push fade with distance. A neighbour
                // 2 units away contributes a vector of length 0.5.
                separation += relativePos / relativePos.sqrMagnitude;
            }
        }
		Vector3 randomize = new Vector3((Random.value * 2) - 1, (Random.value * 2) - 1, (Random.value * 2) - 1);
		randomize.Normalize();
		return
            controller.centerWeight * center
			+ controller.velocityWeight * velocity
            + controller.separationWeight * separation
            + controller.randomizeWeight * randomize;
    }
}
