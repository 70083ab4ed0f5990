// Stand-in for the Oculus input device: it reports the controller that the host says is active.

public static class OVRInput
{
    public enum Controller { None, LTouch, RTouch, Touch, LHand, RHand, Hands }

    /// <summary>Set by the host; None until then.</summary>
    public static Controller activeController;

    public static Controller GetActiveController()
    {
        return activeController;
    }
}
