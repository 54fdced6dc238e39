/*
 * Rescales and rolls the object to random values every frame, making it flicker.
 */
using UnityEngine;


public class MuzzleFlashAnimate : MonoBehaviour
{
	void Update ()
	{
		transform.localScale = Vector3.one * Random.Range (0.5f, 1.5f);
		transform.localEulerAngles = new Vector3 (0, 0, Random.Range (0f, 90f));
	}	
}
