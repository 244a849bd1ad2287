/*
 * Panel hide choices with fixed values: Disable 0, Destroy 1 and Hide 2.
 */
using UnityEngine;

public enum GUIPanelHideAction{
	Disable = 0,
	Destroy = 1,
	Hide = 2
}
