/// <summary>
/// Delegate with no parameters and no result.
/// </summary>
public delegate void GenericFunction();
