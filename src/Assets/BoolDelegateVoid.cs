/// <summary>
/// Delegate type for a parameterless callback that returns a bool.
/// </summary>
public delegate bool BoolDelegateVoid ();
