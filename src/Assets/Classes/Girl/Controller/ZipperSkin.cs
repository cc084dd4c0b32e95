/*
 * Shows the direct child whose name matches the chosen zipper type and hides every other direct
 * child, using a name table that Awake fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZipperSkin : MonoBehaviour {
	public enum ZipperType {
		W0_0, W2_1
	}
	Dictionary<ZipperType, string> zipperNames = new Dictionary<ZipperType, string>();

	void Awake() {
		zipperNames.Clear();
		zipperNames.Add(ZipperType.W0_0, "skin_0_0");
		zipperNames.Add(ZipperType.W2_1, "skin_2_1");
	}

	public void Select(ZipperType zipper) {
		foreach(Transform t in transform) {
			t.gameObject.active = (t.gameObject.name == zipperNames[zipper]);
		}
	}
}
