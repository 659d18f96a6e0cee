namespace A {
	
	
	
    /// <summary>
    /// Protocol that a connection is speaking; a connection becomes WebSocket after an upgrade.
    /// </summary>
    internal enum SupportedProtocols {
		HTTP,
		WebSocket
    }
}
