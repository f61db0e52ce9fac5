/// <summary>
/// Five button colours, numbered from zero in declaration order.
/// </summary>
public enum BtnColor { Red, Green, Blue, Orange, Purple }
