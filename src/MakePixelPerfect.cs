/*
 * On start, resizes the UISprite on the same object, if any, to pixel-perfect size.
 */
using UnityEngine;

public class MakePixelPerfect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        if(sprite != null) {
            sprite.MakePixelPerfect();
        }
	}
}
