/*
 * Forwards each camera pre-render event to the recorder's CameraPreRender hook.
 */
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public class LobiRecCamera : MonoBehaviour
    {

        void OnPreRender()
        {
            LobiRec.CameraPreRender();
        }
	}
}
