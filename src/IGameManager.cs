/// <summary>
/// A manager that Managers starts once, in order, and then polls until it reports Started.
/// </summary>
public interface IGameManager
{
    ManagerStatus status { get; }

    void Startup(NetworkService service);
}
