namespace ObroMex.Match3
{
    /// <summary>
    /// A loaded level: its number, the player cohort it was made for, the level data and its
    /// tutorials.
    /// </summary>
    public class Level
    {
        public int Id { get; set; }
        public int Cohort { get; set; }
        public LevelData Data { get; set; }
        public TutorialData[] Tutorials { get; set; }
    }
}
