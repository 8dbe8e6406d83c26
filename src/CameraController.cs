/*
 * Each LateUpdate sets the camera's x to a fraction of the player's x and clamps it within symmetric
 * limits, as FixedUpdate also does, so the camera is drawn within them.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	#region Refs

	public Transform player;
	
	#endregion

	#region Serialized Fields

	[SerializeField] private float cameraPositionMultiplier = 3.3f;
	[SerializeField] private readonly float playerPosXClamp = 17f;
	
	#endregion

	#region Variables

	private Vector2 cameraPosition;
	private Vector2 clampedPosition;

	#endregion

	#region Unity Methods
	
	private void FixedUpdate()
	{
		MovingRestrictions();
	}

	private void LateUpdate()
	{
		var playerPosition = player.position;
		// A player at x 33 with multiplier 3.3 puts the camera at x 10; y stays at its default 0.
		cameraPosition.x = playerPosition.x / cameraPositionMultiplier;

		transform.position = cameraPosition;
		MovingRestrictions();
	}

	#endregion

	#region Methods

	private void MovingRestrictions()
	{
		clampedPosition = transform.position;
		// A camera x of 20 becomes 17.
		clampedPosition.x = Mathf.Clamp(clampedPosition.x, -playerPosXClamp, playerPosXClamp);
		transform.position = new Vector2(clampedPosition.x, clampedPosition.y);
	}

	#endregion

}
