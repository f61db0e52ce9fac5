/// <summary>
/// Empty class that declares no members.
/// </summary>
public class VertexCounting {

}
