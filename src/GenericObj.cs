/*
 * Subclass of UnityEngine.Object carrying one double field, savedX, and nothing else.
 */
using UnityEngine;

public class GenericObj : Object
{
	public double savedX;
	public GenericObj(){}
}
