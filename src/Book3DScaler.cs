/*
 * Picks a scale and a rotation for its object once at Start, choosing one of four bands by the
 * screen's width-to-height ratio.
 */
using UnityEngine;

public class Book3DScaler : MonoBehaviour {

  public float scaleIPhone4;
  public float scaleIPad;
  public float scaleIPhone5;
  public float scaleNexus7;

  public Vector3 rotationIPhone4;
  public Vector3 rotationIPad;
  public Vector3 rotationIPhone5;
  public Vector3 rotationNexus7;

	// Use this for initialization
	void Start () {
    Scale();
	}

  public void Scale()
  {
    // A 2048x1536 screen gives 1.333 and takes the first band. A 1136x640 screen gives 1.775 and
    // takes the last.
    float aspect = (float)Screen.width/ (float)Screen.height ;
    if (aspect <= 1.34f ) //iPad
    {
      transform.localScale = new Vector3(scaleIPad, scaleIPad, scaleIPad);
      transform.localRotation = Quaternion.Euler(rotationIPad);
    }
    else if ( aspect <= 1.50f) //Nexus7
    {
      transform.localScale = new Vector3(scaleNexus7, scaleNexus7, scaleNexus7);
      transform.localRotation = Quaternion.Euler(rotationNexus7);
    }
    else if (aspect <= 1.52f) //iPhone4
    {
      // Ratios over 1.50 up to 1.52 also take the Nexus7 scale and rotation.
      transform.localScale = new Vector3(scaleNexus7, scaleNexus7, scaleNexus7);
      transform.localRotation = Quaternion.Euler(rotationNexus7);
    }
    else
    {
      transform.localScale = new Vector3(scaleIPhone5, scaleIPhone5, scaleIPhone5);
      transform.localRotation = Quaternion.Euler(rotationIPhone5);
    }
  }

}
