/// <summary>
/// Declares an empty class with no fields and no methods.
/// </summary>
public class DictionarySewingMachine
{
}
