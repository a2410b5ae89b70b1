namespace MissionSystem
{
    /// <summary>
    /// Stage mission kinds. The values run 0 to 7 because Mission indexes its list by them.
    /// </summary>
    public enum Types
    {
        RunDistance,
        RunDistanceTotal,
        GetCrash,
        GetStack,
        Jump,
        OpenCase,
        GetDress,
        PostPhoto
    }
}
