/*
 * Pins a GUI sprite over a world-space target by mapping the target through the world camera's
 * viewport into the GUI camera every frame, then shifting it by the offset's x and y. In
 * FixedUpdate it shows or hides the sprite by camera-to-target distance and, if asked, by whether
 * the target lies within an angle of the world camera's forward axis.
 */
using UnityEngine;

public class Anchor3D : MonoBehaviour
{
  public Camera guiCamera;
  public Camera worldCamera;

  public Transform target;
  
  public Vector3 offset;

  private Transform mTrans;
  private Transform worldCamTrans;
  private Vector3 pos;
  private UISprite mSprite;
  public bool IsShow{get{return mSprite.enabled; }}

  void Start()
  {
    mTrans = transform;
    worldCamTrans = worldCamera.transform;
    mSprite = GetComponent<UISprite>();
  }

  public float activeDistance = -1.0f;
  public float activeAngle = 90.0f;
  
  public bool checkFacingAngle;
  public void SetTarget(Transform targetTrans)
  {
    this.target = targetTrans;
  }
  void Update()
  {
    if (target == null)
    {
      return;
    }

    // Both cameras share viewport coordinates, so a target at viewport (0.5, 0.5) lands at the GUI
    // camera's centre whatever their projections are.
    pos = guiCamera.ViewportToWorldPoint(worldCamera.WorldToViewportPoint(target.position));
    pos.x += offset.x;
    pos.y += offset.y;
    mTrans.position = pos;
  }

  void FixedUpdate()
  {
    if (target == null)
    {
      return;
    }
    // The default of -1 turns this check off and leaves the sprite as it is. Start must have run
    // first, since it sets mSprite.
    if(activeDistance > -1.0f)
    {
      float dist = Vector3.Distance(worldCamera.transform.position, target.position);
      if(dist > -activeDistance && dist < activeDistance && IsCameraFacingAtTarget(activeAngle) && checkFacingAngle)
      {
        mSprite.enabled = true;
      }
      else if(dist > -activeDistance && dist < activeDistance && !checkFacingAngle)
      {
        mSprite.enabled = true;
      }
      else
      {
        mSprite.enabled = false;
      }
    }
  }

  bool IsCameraFacingAtTarget(float angle)
  {
    // Vector3.Angle gives 0 to 180 degrees, so the default 90 passes any target in front of the
    // camera.
    if(Vector3.Angle(worldCamTrans.forward, target.position - worldCamTrans.position)< angle)//Camera facing the player and player in the view angle range
      return true;
    else 
      return false;
  }
}
