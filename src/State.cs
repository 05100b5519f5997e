/// <summary>
/// Base state for a MonoBehaviour entity whose Enter, Execute and Exit do nothing until overridden.
/// </summary>
public class State<entity_type> where entity_type : UnityEngine.MonoBehaviour
{
	public entity_type Target;
	
	protected float DuraTime;
	
	public virtual void Enter(entity_type entity_Type) { }
	public virtual void Execute(entity_type entity_Type) { }
	public virtual void Exit(entity_type entity_Type) { }

	public void SetDuraTime(float time) {
		DuraTime = time;
	}
}
