/*
 * Adds nothing to GameUIControlBase; all behaviour comes from the base class.
 */
using UnityEngine;

public class LoadingGearControl : GameUIControlBase
{
}
