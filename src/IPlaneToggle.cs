/// <summary>
/// Receives each PlaneBody it contains so that it can update that body.
/// </summary>
public interface IPlaneToggle {
    void UpdateContainedBody(PlaneBody body);
}
