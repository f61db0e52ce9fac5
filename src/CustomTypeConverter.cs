/// <summary>
/// Converts one value of type In into a value of type Out.
/// </summary>
public delegate Out CustomTypeConverter<Out, In>(In value);
