/*
 * Passes a click on this item to the collection controller so it shows the detail for its stored
 * id.
 */
using UnityEngine;

public class CollectionItem : MonoBehaviour {

	private int id;
	
	public void SetId (int value) {
		id = value;
	}
	
	private void OnClick () {
		
		if (id > 0) 
			SingletonMono<CollectionController>.Instance.ShowDetail(id);
		
	}
}
