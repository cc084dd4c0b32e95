/*
 * A state with empty Enter and Exit, so it moves nothing.
 */
using UnityEngine;

public class StateSpiderCutscene : FSMState<SpiderController> 
{
	public override void Enter( SpiderController entity )
	{
	}

	public override void Exit( SpiderController entity )
	{
	}
}
