using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so the component adds no behaviour.
/// </summary>
public class IconItem : MonoBehaviour
{

    
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	  
	}
}
