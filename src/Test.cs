using System;

namespace Game
{
    /// <summary>
    /// The saved form of one row: what each of its 7 slots holds and its y position index.
    /// </summary>
    [Serializable]
    public class Test
    {
        public int[] ObstaclesObject = new int[7];
        public int[] ObstaclesTypeOfObject = new int[7];
        public int[] IsObstacleActive = new int[7];
        public int[] ValueOfObstacle = new int[7];
        public int currentYPositionNumber;
    }
}
