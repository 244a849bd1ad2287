/*
 * Holds a downloadable resource's link, checksum, version and file details, with a comparer that
 * orders resources newest version first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SortResourceByVersionDesc : IComparer<ResourceData>
{
	/// <summary>
	/// Versions 5 and 3 return -1, putting 5 first; equal versions return 0.
	/// </summary>
	public int Compare(ResourceData a, ResourceData b)
	{
		if (a.Version > b.Version) {
			return -1;
		} else if (a.Version < b.Version) {
			return 1;
		} else {
			return 0;
		}
	}
}

public class ResourceData {
	public long	Id
	{
		get;
		set;
	}
	public string Link
	{
		get;
		set;
	}
	public string Checksum
	{
		get;
		set;
	}
	public long Version
	{
		get;
		set;
	}
	public string Extension
	{
		get;
		set;
	}
	public string	FileName
	{
		get;
		set;
	}
}
