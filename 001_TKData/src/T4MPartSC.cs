/*
 * Empty component that also runs in edit mode; it has no behaviour of its own.
 */
using UnityEngine;
[ExecuteInEditMode()]
public class T4MPartSC :MonoBehaviour
{

}
