/*
 * Lifts the widgets of toggled-on tabs above all others. Start records each widget's own depth and
 * the highest depth, and UpdateLayer rewrites depths from those records.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortingLayerTabs : MonoBehaviour {

  UIToggle[] toggles;
  int highestLayer;
  Dictionary<UIWidget, int> layers = new Dictionary<UIWidget, int>();
	// Use this for initialization
	void Start () {
    toggles = GetComponentsInChildren<UIToggle>();
    foreach (UIToggle toggle in toggles) {
      UIWidget[] widgets = toggle.GetComponentsInChildren<UIWidget>();
      foreach (UIWidget w in widgets) {
        layers.Add(w, w.depth);
        if(highestLayer < w.depth)
          highestLayer = w.depth;
      }
    }
    UpdateLayer();
	}

  public void UpdateLayer() {
    if (toggles == null) return;
    foreach (UIToggle toggle in toggles) {
      UIWidget[] widgets = toggle.GetComponentsInChildren<UIWidget>();
      foreach (UIWidget w in widgets) {
        // With a highest depth of 10, an on tab's labels go to 15 and its other widgets to 14,
        // which keeps text above its sprites. Off tabs return to their recorded depths.
        if (toggle.value) {
          if(w.GetType() == typeof(UILabel)){
            w.depth = highestLayer+5;
          }else
            w.depth = highestLayer + 4;
        } else {
          w.depth = layers[w];
        }
    }
  }
  }
}
