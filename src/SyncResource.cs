/*
 * Internal enums for the form of stored content and for download error kinds.
 */
using UnityEngine;

internal enum StorageContent{
	Raw,
	String
}

internal enum DownloadErrorType{
	NONE,
	NETWORK,
	SAVING
}
