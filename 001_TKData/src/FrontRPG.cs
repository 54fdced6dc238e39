/*
 * Component with empty Start and Update methods and no behavior.
 */
using UnityEngine;

public class FrontRPG : MonoBehaviour {
    void Start() {
    }

    void Update() {
    }
}
