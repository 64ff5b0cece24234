/*
 * Moves an orthographic camera toward the player on each axis where the gap exceeds margin. It
 * then clamps the camera so the view stays inside the rectangle spanned by the two corner
 * transforms. A soft update eases with LerpUnclamped, while a hard one snaps straight to the
 * player.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public Transform player;
	public Transform bottomLeftCorner;
	public Transform topRightCorner;

	public Vector2 margin, smoothing;

	bool isFollowing;

	Camera cam;

	void Awake () {
		cam = GetComponent<Camera> ();
		isFollowing = true;
	}

	void Start () {
	
	}

	void Update () {
		updatePosition (true);
	}


	public void updatePosition(bool soft){
		float x = transform.position.x;
		float y = transform.position.y;

		if (isFollowing) {
			if (soft) {
				if (Mathf.Abs (x - player.position.x) > margin.x) {
					// The lerp factor is smoothing.x * deltaTime: smoothing 5 at 60 fps moves
					// about 8% of the gap per frame. Because the lerp is unclamped, a factor above
					// 1 overshoots.
					x = Mathf.LerpUnclamped (x, player.position.x, smoothing.x * Time.deltaTime);
				}
				if (Mathf.Abs (y - player.position.y) > margin.y) {
					y = Mathf.LerpUnclamped (y, player.position.y, smoothing.y * Time.deltaTime);
				}
			} else {
				if (Mathf.Abs (x - player.position.x) > margin.x) {
					x = player.position.x;
				}
				if (Mathf.Abs (y - player.position.y) > margin.y) {
					y = player.position.y;
				}
			}
		}

		// Half the view width is orthographicSize times the aspect, for example size 5 on
		// 1920x1080 gives about 8.9.
		float cameraHalfWidth = cam.orthographicSize * ((float)Screen.width / Screen.height);

		x = Mathf.Clamp (x, bottomLeftCorner.position.x + cameraHalfWidth, topRightCorner.position.x - cameraHalfWidth);
		y = Mathf.Clamp (y, bottomLeftCorner.position.y + cam.orthographicSize, topRightCorner.position.y - cam.orthographicSize);
		transform.position = new Vector3(x,y, transform.position.z);
	}
}
