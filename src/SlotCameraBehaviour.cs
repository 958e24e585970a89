using UnityEngine;

/// <summary>
/// On the slot camera under the level object, next to the slot Animation and its AnimationCallback.
/// The animation starts from the camera's own start pose, and flyers may have slowed the camera
/// down while they played.
/// </summary>
public class SlotCameraBehaviour : MonoBehaviour
{
	public float cameraSpeed = 1f;

	protected Vector3 startPosition;
	protected Quaternion startRotation;

	void Awake()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	private void CameraInStartPosition()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
	}

	private void resetCameraSpeed()
	{
		cameraSpeed = 1f;
	}
}
