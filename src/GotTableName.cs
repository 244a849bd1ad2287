/*
 * Interface for types that return a table name as a string.
 */
using UnityEngine;

public interface GotTableName
{
	string GetTableName();
}
