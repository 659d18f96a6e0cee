namespace A {
    /// <summary>
    /// Result of a compression step; callers go on until FinishDone is returned.
    /// </summary>
    internal enum BlockState {
		NeedMore,
		BlockDone,
		FinishStarted,
		FinishDone
    }
}
