/*
 * Moves the third menu column when the screen shape changes. Width greater than height counts as
 * landscape, and anything else, including a square screen, counts as portrait. OnEnable applies
 * the layout once, and Update polls Screen size each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLayouter : MonoBehaviour {

	public RectTransform thirdColumn;

	/// <summary>
	/// Static, so all instances share it, and a change recorded by one instance is not seen as a
	/// change by the others.
	/// </summary>
	static Vector2 resolution;

	void OnEnable () {
		resolution = new Vector2 (Screen.width, Screen.height);
		OnResolutionChange (resolution);
	}

	void Update () {
		if (resolution.x != Screen.width || resolution.y != Screen.height) {
			resolution = new Vector2 (Screen.width, Screen.height);
			OnResolutionChange (resolution);
		}
	}

	/// <summary>
	/// Only the four listed orientations move the column. OnResolutionChange passes only
	/// LandscapeLeft or Portrait.
	/// </summary>
	void OnOrientationChange (DeviceOrientation orientation) {
		switch (orientation) {
		case DeviceOrientation.Portrait:
		case DeviceOrientation.PortraitUpsideDown:
			thirdColumn.anchoredPosition = new Vector3 (10, -435, 0);
			break;
		case DeviceOrientation.LandscapeLeft:
		case DeviceOrientation.LandscapeRight:
			thirdColumn.anchoredPosition = new Vector3 (460, -85, 0);
			break;
		}
	}

	void OnResolutionChange (Vector2 resolution) {
		if (resolution.x > resolution.y) {
			OnOrientationChange (DeviceOrientation.LandscapeLeft);
		} else {
			OnOrientationChange (DeviceOrientation.Portrait);
		}
	}
}
