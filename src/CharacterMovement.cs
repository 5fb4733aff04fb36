/*
 * Faces a target point and steps toward it each call without overshooting, at the speed last given
 * to SetSpeed, scaled by frame time.
 */
using UnityEngine;
using BRIVONOR;

public class CharacterMovement : BaseMonoBehaviour
{
	public void Move(Vector3 movePosition)
	{
		t_transform.LookAt(movePosition);
		t_transform.position = Vector3.MoveTowards(t_transform.position, movePosition, moveSpeed * Time.deltaTime);
	}

	public void SetSpeed(float newSpeed)
	{
		moveSpeed = newSpeed;
	}

	private float moveSpeed;
}
