/// <summary>
/// Three quest states, each assigned an explicit hexadecimal integer value.
/// </summary>
public enum QuestState
{
	NOTYET = 0xFFFFFF, 
	INDOING = 0xFFFF00, 
	SUCCESS = 0x00FF00
}
