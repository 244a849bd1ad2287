/*
 * Declares an empty bridge class with no members.
 */
using UnityEngine;

namespace Kayac.Lobi.SDK {
	public class LobiRecAPIBridge {

	}
}
