/// <summary>
/// Declares no members, so an instance holds no state and does nothing.
/// </summary>
public class mWheelSlot
{
}
