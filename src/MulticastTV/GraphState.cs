namespace MulticastTV
{
    /// <summary>
    /// The states of the scanner's filter graph.
    /// </summary>
    public enum GraphState
    {
        NoGraph,
        Preparing,
        Running,
        Stopped,
        Exiting
    }
}
