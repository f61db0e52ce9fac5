using UnityEngine;

public interface ICordyController {
    // Every controller is a behaviour of the player, free to come and go unless it says otherwise.
    MonoBehaviour AsBehaviour { get { return this as MonoBehaviour; } }
    void InitializeController(Cordy cordy);
    bool CanEnterController(ICordyController previousController) { return true; }
    bool CanLeaveController(ICordyController nextController) { return true; }
    void EnterController(ICordyController previousController);
    void FixedUpdateController();
    void LeaveController(ICordyController nextController);
}
