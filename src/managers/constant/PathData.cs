namespace managers.constant
{
    /// <summary>
    /// values are inlined into callers at compile time, so rebuild them
    /// </summary>
    public class PathData
    {

        // the path to data strings for game
        public const string playGame = "data";
        public const string playGame1 = "data1";
        public const string fcm = "data2";
    }
}
