/*
 * Master model enum holding just NONE, which is value 0.
 */
using UnityEngine;

public enum MasterModelEnum { 
	NONE 
}
