/// <summary>
/// Names the event BaccClock broadcasts when its countdown finishes.
/// </summary>
public class BaccEvents {
    public const string BACC_CLOCK_DONE = "BACC_CLOCK_DONE";
}
