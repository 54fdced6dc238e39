/*
 * Declares a UI control that adds nothing to GameUIControlBase.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class FightAndBattle : GameUIControlBase 
{

}
