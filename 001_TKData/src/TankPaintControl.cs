/*
 * An empty UI control that adds no members to GameUIControlBase.
 */
using UnityEngine;
public class TankPaintControl : GameUIControlBase
{
}
