namespace A {
	
	
	
    /// <summary>
    /// Connection lifecycle states, each kept in declared order with no explicit values.
    /// </summary>
    internal enum HTTPConnectionStates {
		Initial,
		Processing,
		Redirected,
		Upgraded,
		WaitForProtocolShutdown,
		WaitForRecycle,
		Free,
		Closed
    }
}
