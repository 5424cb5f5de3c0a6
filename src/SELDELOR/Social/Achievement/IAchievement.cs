namespace SELDELOR.Social.Achievement
{
    /// <summary>
    /// One achievement as a backend keeps it.
    /// </summary>
    public interface IAchievement
    {
        string Id { get; }
        bool Completed { get; set; }
        bool Hidden { get; set; }
        double TargetValue { get; }
        double CurrentValue { get; set; }

        /// <summary>
        /// Re-reads the achievement from its backend after a successful report.
        /// </summary>
        void refresh();
    }
}
