/*
 * Each frame it compares the scroll content's y with the last value seen. While the content moves,
 * the collider's center z is -3, and once it stops it goes back to -1. The center's x and y are
 * kept as they are.
 */
using UnityEngine;

public class UI_PC_ScrollAreaExtension : MonoBehaviour {

		private float lastY;

		void Update () {
			if(GetComponent<tk2dUIScrollableArea>().contentContainer.transform.position.y != lastY) {
				lastY = GetComponent<tk2dUIScrollableArea>().contentContainer.transform.position.y;
				this.GetComponent<BoxCollider>().center = new Vector3(this.GetComponent<BoxCollider>().center.x, this.GetComponent<BoxCollider>().center.y, -3);
			} else {
				this.GetComponent<BoxCollider>().center = new Vector3(this.GetComponent<BoxCollider>().center.x, this.GetComponent<BoxCollider>().center.y, -1);
			}
		}
}
