/// <summary>
/// None is the state before Init, so Init's change to Idle starts the wander.
/// </summary>
public enum SheepState
{
    None,
    Idle,
    Chased,
    Arrivals
}
