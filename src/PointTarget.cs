/*
 * Marker component whose only behavior comes from its ManualSingletonMono base class.
 */
using UnityEngine;

public class PointTarget : ManualSingletonMono<PointTarget> {
}
