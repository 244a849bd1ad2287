/*
 * Holds a position and rotation that are set only through the constructor.
 */
using UnityEngine;

public struct FirstPlace
{

	public FirstPlace(Vector3 position, Quaternion rotation) : this()
	{
		Position = position;
		Rotation = rotation;
	}

    public Vector3 Position { get; private set; }
    public Quaternion Rotation { get; private set; }
}
