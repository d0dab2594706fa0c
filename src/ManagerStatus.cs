/// <summary>
/// Whether a game manager has finished its startup.
/// </summary>
public enum ManagerStatus
{
    Shutdown,
    Started
}
