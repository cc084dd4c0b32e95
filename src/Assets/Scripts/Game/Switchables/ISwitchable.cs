/// <summary>
/// Five parameterless calls with no results that each switchable implements.
/// </summary>
public interface ISwitchable {
  void Activate();
  void Enter();
  void Exit();
  void TriggerUpdate();
  void TriggerExit();
}
