using UnityEngine;

//GM/Unity Batcher set renderQueue to 3000 throw UIWidget. Use this.
public class SetRenderQueueForDepthMask : MonoBehaviour {

  public int renderQueue = 3000;
  
  Material mMat;
  // Use this for initialization
  void Start () {
    Renderer r = renderer;
    
    if (r == null) {
      // check Particle
      ParticleSystem ps = GetComponent<ParticleSystem>();
      if (ps != null) {
        r = ps.renderer;
      }
    }
    
    if (r != null) {
      // Uses a private material copy so other renderers keep their queue. The default 3000 is the
      // Transparent queue.
      mMat = new Material(r.sharedMaterial);
      mMat.renderQueue = renderQueue;
      r.material = mMat;
    }
  }

  void OnDestroy() {
    // Destroys the copied material along with this component.
    if (mMat != null) {
      Destroy(mMat);
    }
  }
}
