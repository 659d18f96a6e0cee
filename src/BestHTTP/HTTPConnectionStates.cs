namespace BestHTTP
{
    /// <summary>
    /// The type of the connection to the server.
    /// </summary>
    internal enum HTTPConnectionStates
    {
        /// <summary>
        /// Connection is created but not started connecting to the server.
        /// </summary>
        Initial,
        /// <summary>
        /// Connection is created, and it is currently processing a request.
        /// </summary>
        Processing,
        /// <summary>
        /// Connection is created, and it is currently processing a request but the response is a redirect. The Connection wait for the underlying stream to close or call AddStreamToClose() and return in Free state.
        /// </summary>
        Redirected,
        /// <summary>
        /// Connection is upgraded to an other protocol. Can be send requests that isn't processed by the the HTTPConnection.
        /// </summary>
        Upgraded,
        /// <summary>
        /// When the protocol is switched and the streams are passed to the new protocol implementation than both supported protocol must shutdown itself and wait for the other protocol to shutdown.
        /// </summary>
        WaitForProtocolShutdown,
        /// <summary>
        /// The request is finished, and the connection is ready to recycle itself to the HTTPConnectionPool.
        /// </summary>
        WaitForRecycle,
        /// <summary>
        /// The request is finished, connection is recycled into the HTTPConnectionPool.
        /// </summary>
        Free,
        /// <summary>
        /// The connection is closed and cannot be used any longer.
        /// </summary>
        Closed
    }
    
    /// <summary>
    /// Different protocols that can be used to communicate with a server.
    /// </summary>
    internal enum SupportedProtocols
    {
        /// <summary>
        /// Plain request and response traffic handled by HTTPConnection itself.
        /// </summary>
        HTTP,
        /// <summary>
        /// Used once a connection is upgraded and its streams handed over.
        /// </summary>
        WebSocket
    }
}
