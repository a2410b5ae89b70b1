namespace Patterns.TransformUtils
{
    /// <summary>
    /// The Unity update loop that drives a TransfromUtilBase.
    /// </summary>
    public enum UpdateType
    {
        Update,
        LateUpdate,
        FixedUpdate
    }
}
