/// <summary>
/// Quest identifiers; HAUPTQUEST is the only member declared here.
/// </summary>
public enum Quest
{
	HAUPTQUEST
}
