/// <summary>
/// Internal contract for objects that return a copy of themselves as object.
/// </summary>
internal interface IStorable {
    object Clone();
}
