/// <summary>
/// Graphics quality levels; Medium comes after NotSet numerically, and Unset is an alias of NotSet.
/// </summary>
public enum GraphicSetting { High, Low, NoDeco, NoOutline, NoOutline2, NotSet, Medium, Unset = NotSet }
