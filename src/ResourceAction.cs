/*
 * Resource actions, with INSERT as 0 and DELETE as 1.
 */
using UnityEngine;

public enum ResourceAction
{
	INSERT,
	DELETE,
}
