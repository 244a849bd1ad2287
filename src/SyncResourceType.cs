/*
 * Sync resource kinds: image, asset bundle or static HTML, after NONE at 0.
 */
using UnityEngine;

public enum SyncResourceType{
	NONE,
	IMAGE,
	ASSET_BUNDLE,
	STATIC_HTML
}
