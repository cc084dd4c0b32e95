/*
 * Makes the spider track the girl balloon's height. Execute eases the y value toward the target,
 * and ExecuteLate clamps it and writes it to the parent. On exit, the parent position is saved for
 * the idle state.
 */
using UnityEngine;

public class StateSpiderMove : FSMState<SpiderController> 
{
	private Vector3 tmpPosition = Vector3.zero;

	public override void Enter( SpiderController entity )
	{
	}

	public override void Execute( SpiderController entity )
	{
		// Moves a deltaTime × followSpeed fraction of the remaining gap each frame. For example,
		// from y 2 toward the balloon at 4 + 1.2, with deltaTime 0.02 and followSpeed 10, y
		// becomes 2 + 0.2 × 3.2 = 2.64.
		this.tmpPosition.y = Mathf.Lerp(
			entity.transform.position.y, 
			God.GOD.GirlBallonController.transform.position.y + entity.positionAdjustment,
			Time.deltaTime * entity.followSpeed
			);
	}

	public override void ExecuteLate( SpiderController entity )
	{
		this.tmpPosition.x = entity.transform.parent.position.x;
		this.tmpPosition.z = entity.transform.parent.position.z;

		// Keeps the tracked height within minHeight to maxHeight, so the spider never follows the
		// balloon past those limits.
		if (this.tmpPosition.y > entity.maxHeight)
		{
			this.tmpPosition.y = entity.maxHeight;
		}
		else if (this.tmpPosition.y < entity.minHeight)
		{
			this.tmpPosition.y = entity.minHeight;
		}

		entity.transform.parent.position = this.tmpPosition;
	}

	public override void Exit( SpiderController entity )
	{
		// StateSpiderIdle pins the parent to this position, so the spider stays where its tracking
		// stopped.
		entity.lastMovePosition = entity.transform.parent.position;
	}
}
