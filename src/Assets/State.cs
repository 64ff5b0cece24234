/// <summary>
/// Six states: noInit, reseted, running, paused, failed and succeeded.
/// </summary>
public enum State
{
	noInit,
	reseted,
	running,
	paused,
	failed,
	succeeded
}
