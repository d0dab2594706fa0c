/// <summary>
/// Names two ways of steering the player: by mouse or by touch.
/// </summary>
public enum ControlType
{
    mouseControl,
    touchControl,
}
