/*
 * Pairs a GameObject with a float weight and orders such pairs heaviest first through an
 * IComparer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectWithWeight
{
	public GameObject gobj;
	public float Weight;

	public ObjectWithWeight(float _w, GameObject _goobj)
	{
		Weight = _w;
		gobj = _goobj;
	}
}

public class ListComparer: IComparer<ObjectWithWeight>
{
	public ListComparer() {}
	/// <summary>
	/// Sorts by descending Weight, with null entries placed after non-null ones.
	/// </summary>
	public int Compare (ObjectWithWeight _x, ObjectWithWeight _y)

	{

	   if ((_x != null) && (_y == null))

		return -1;

	   if ((_x == null) && (_y != null))

		return 1;

	   if ((_x == null) && (_y == null))

		return 0;
		
		// A higher weight returns -1, so it sorts first; e.g. weights 5 and 3 give -1, placing 5
		// before 3.
		if(_x.Weight > _y.Weight)
			return -1;
		else if(_x.Weight < _y.Weight)
			return 1;
		else
		{
			return 0;
		}
	}
}
