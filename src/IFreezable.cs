/// <summary>
/// Objects that are frozen or unfrozen, and told which trigger did it.
/// </summary>
public interface IFreezable {
    void EnableFreeze(bool flag, FreezeTrigger trigger);
}
