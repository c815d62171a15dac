/// <summary>
/// State of a LinearPath walker.
/// </summary>
public enum MovementType
{
    Idle,
    Moveing,
    Endpoint,
}
