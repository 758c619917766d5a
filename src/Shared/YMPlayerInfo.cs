namespace Shared
{
    /// <summary>
    /// The local player's values during one map: O2 drains by fractions each frame and the play
    /// time and character exp gained grow by frame amounts, so those are floats.
    /// </summary>
    public class YMPlayerInfo
    {
        public float            O2;
        public int              MaxO2;
        public int              AddSpeed;
        public int              HighDepth;
        public int              CharacterLevel;
        public int              BoosterPoint;
        public int              LifeCount;

        public long             AddScore;
        public float            AddPlayTime;            // seconds
        public float            AddCharacterExp;
    }
}
