/*
 * Maps dialog names to Unity layers and, when called with a dialog, moves that dialog's whole
 * hierarchy onto its mapped layer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIManagerLayerEditor : MonoBehaviour {
    public int defaultLayer = -100;
    
    [Serializable]
    public class LayerData {
        public DialogName dialogName;//ダイアログパネルに設定されているタイプ
        public int layer;//上書きしたいLayer
    }

    public List<LayerData> layerList = new List<LayerData>();

    /// <summary>
    /// DialogManagerからの呼び出しでLayerを上書きする
    /// </summary>
    /// <param name="dialogObj">上書きしたいオブジェクトのインスタンス</param>
    /// <param name="dlName">ダイアログのタイプ</param>
    public void SetLayer (GameObject dialogObj, DialogName dlName) {
        int layer = defaultLayer;
        // The loop runs to the end, so with duplicate entries the last match wins.
        for (int i = 0; i < layerList.Count; i++) {
            if (dlName == layerList[i].dialogName) {
                layer = layerList[i].layer;
            }
        }

        // Only positive layers apply. The default of -100, or a listed 0, leaves the layers as
        // they are.
        if (layer > 0) {
            GameObjectUtils.SetLayerRecursively(dialogObj, layer);
        }
    }
}
