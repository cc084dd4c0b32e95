/*
 * Raises the dead spider's parent to maxHeight, then leaves it there. Execute computes the lerped
 * position and ExecuteLate writes it. reachedHeight is public so StateSpiderGlobal can start the
 * death animation once the climb is done.
 */
using UnityEngine;

public class StateSpiderDie : FSMState<SpiderController> 
{
	private float startPosition;

	private float currentTime;

	/// <summary>
	/// Set once currentTime reaches 1 and never cleared here. Once set, the parent is no longer
	/// moved.
	/// </summary>
	public bool reachedHeight = false;

	private Vector3 tmpPosition = Vector3.zero;

	public override void Enter( SpiderController entity )
	{
		this.startPosition = entity.transform.parent.position.y;
	}

	public override void Execute( SpiderController entity )
	{
		if (false == this.reachedHeight)
		{
			// Starts from the y captured in Enter and reaches maxHeight after 1 / attackSpeed
			// seconds.
			this.currentTime += Time.deltaTime * entity.attackSpeed;
			this.tmpPosition.x = entity.transform.parent.position.x;
			this.tmpPosition.y = Mathf.Lerp(this.startPosition, entity.maxHeight, this.currentTime);
			this.tmpPosition.z = entity.transform.parent.position.z;
		}

		if (this.currentTime >= 1.0f)
		{
			this.reachedHeight = true;
		}
	}

	public override void ExecuteLate( SpiderController entity )
	{
		if (false == this.reachedHeight)
		{
			entity.transform.parent.position = this.tmpPosition;
		}
	}

	public override void Exit( SpiderController entity )
	{
	}
}
