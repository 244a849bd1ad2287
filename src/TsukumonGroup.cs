/*
 * Ten groups in declaration order; RM4 comes last, so it takes value 9, not 3.
 */
using UnityEngine;

public enum TsukumonGroup{
	RM1,
	RM2,
	RM3,
	RK1,
	RK2,
	RK3,
	RE1,
	RE2,
	RE3,
	RM4
}
