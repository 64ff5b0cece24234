/// <summary>
/// Four orientations, declared in the order Nord, Sued, Ost, West.
/// </summary>
public enum Orientierung
{
	Nord,
	Sued,
	Ost,
	West
}
