// The kinds of curve a Path runs through its points with.
public interface ICurve {
    public enum CurveMode {
        BSpline
    }
}
