/// <summary>
/// A MonoBehaviour implementing this can't also declare Unity's void Reset(), since the signatures
/// clash.
/// </summary>
public interface Resettable
{
    /// <summary>
    ///  Returns whether the script has been modified, and should therefore be saved.
    /// </summary>
    bool Reset();
}
