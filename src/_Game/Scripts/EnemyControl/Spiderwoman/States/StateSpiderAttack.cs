/*
 * Drops the spider's parent from its current height to minHeight, holds it there for a while, then
 * switches the machine to the move state.
 */
using UnityEngine;

public class StateSpiderAttack : FSMState<SpiderController> 
{
	private float startPosition;
	
	private float currentTime;

	private Vector3 tmpPosition = Vector3.zero;

	public override void Enter( SpiderController entity )
	{
		FabricUtility.PlaySound("SFX_Enemy_Spider_Notice", entity.gameObject);
		this.currentTime = 0.0f;
		this.startPosition = entity.transform.position.y;
	}
	
	public override void ExecuteLate(SpiderController entity)
	{
		// currentTime keeps growing past 1, and Lerp clamps at that point. For example, with
		// attackSpeed 1 and timeAfterAttackToMove 4, the parent reaches minHeight after 1 s, holds
		// for 4 s, and switches at 5 s.
		this.currentTime += Time.deltaTime * entity.attackSpeed;
		
		this.tmpPosition.y = Mathf.Lerp(this.startPosition, entity.minHeight, this.currentTime);
		this.tmpPosition.x = entity.transform.parent.position.x;
		this.tmpPosition.z = entity.transform.parent.position.z;
		
		entity.transform.parent.position = this.tmpPosition;
		
		if (this.currentTime >= 1 + entity.timeAfterAttackToMove)
		{
			entity.FSM.ChangeState(entity.sStateMove);
		}
	}

	public override void Exit( SpiderController entity )
	{
	}
}
