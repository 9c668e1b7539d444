/// <summary>
/// The beaver's paths; the value is the index into MoveYoAssScript.beaverPaths, so the order is
/// the order they are walked in.
/// </summary>
public enum BeaverPaths
{
	CounterToClock,
	ClockToCounter
}
