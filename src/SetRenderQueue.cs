using UnityEngine;

//GM/Unity Batcher set renderQueue to 3000 throw UIWidget. Use this.
public class SetRenderQueue : MonoBehaviour {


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
      // Copies the shared material so the queue change touches only this renderer and not other
      // users of the asset.
      mMat = new Material(r.sharedMaterial);
      mMat.renderQueue = renderQueue;
      r.material = mMat;
    }
  }

  void OnDestroy() {
    if (mMat != null) {
      // The copy belongs to this component and must be destroyed here, or it is never freed.
      Destroy(mMat);
    }
  }
}
