/*
 * Holds the spider's parent each frame at lastMovePosition, the spot where the move state last
 * ended.
 */
using UnityEngine;

public class StateSpiderIdle : FSMState<SpiderController> 
{
	public override void Enter( SpiderController entity )
	{
	}
	
	public override void ExecuteLate( SpiderController entity )
	{
		entity.transform.parent.position = entity.lastMovePosition;
	}

	public override void Exit( SpiderController entity )
	{
	}
}
