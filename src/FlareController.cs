/*
 * Scales a lens flare's brightness by how close the shared MoveCamera position is. It uses the
 * largest single-axis gap as the distance.
 */
using UnityEngine;

public class FlareController : MonoBehaviour
{
    Transform mTrans;
    LensFlare mFlare;
    public float maxVal = 2.0f;
    public float minVal = 0.5f;
    public float maxDistance = 8f;
    void Start()
    {
        mTrans = transform;
        mFlare = GetComponent<LensFlare>();
    }
    void Update()
    {
        float distanceX = Mathf.Abs(SingletonMono<MoveCamera>.Instance.Position.x - mTrans.position.x);
        float distanceY = Mathf.Abs(SingletonMono<MoveCamera>.Instance.Position.y - mTrans.position.y);
        float distanceZ = Mathf.Abs(SingletonMono<MoveCamera>.Instance.Position.z - mTrans.position.z);
        float distance = distanceX;
        if (distance < distanceY)
        {
            distance = distanceY;
        }
        if (distance < distanceZ)
        {
            distance = distanceZ;
        }
        // Brightness falls linearly from maxVal at distance 0 to 0 at maxDistance, with minVal as
        // the floor. With the defaults, a gap of 4 gives (1 - 4/8) * 2 = 1.0. A gap of 7 gives
        // 0.25, which is raised to 0.5. There is no upper clamp, but the distance is never
        // negative, so the value never exceeds maxVal.
        float val = (1- distance / maxDistance) * maxVal;
        if (val < minVal)
        {
            val = minVal;
        }
        mFlare.brightness = val;
    }
}
