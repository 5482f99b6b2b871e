/*
 * In Custom sorting, this UITable orders children by their names parsed as integers, ascending, or
 * descending when reverse is set. A name that does not parse counts as 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortTable : UITable
{
	public bool reverse;

	protected override void Sort( List<Transform> list )
	{
		if( sorting == Sorting.Custom ){
			list.Sort( SortByName );
		}
	}

	private int SortByName( Transform a, Transform b )
	{
		int aInt = 0;
		int.TryParse( a.name, out aInt );

		int bInt = 0;
		int.TryParse( b.name, out bInt );

		if( reverse ){
			return bInt - aInt;
		}
		return aInt - bInt;
	}
}
