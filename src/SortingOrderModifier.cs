/*
 * At Start, gives one sorting order to this object's particle renderer and to its UIPanel,
 * whichever of them exist.
 */
using UnityEngine;

public class SortingOrderModifier : MonoBehaviour
{
  public int sortingOrder;
  // Use this for initialization
  void Start()
  {
    if (particleSystem != null)
    {
      particleSystem.renderer.sortingOrder = sortingOrder;
    }
    UIPanel panel = GetComponent<UIPanel>();
    if(panel != null)
    {
      panel.sortingOrder = sortingOrder;
    }
  }
}
