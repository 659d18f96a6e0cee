namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// No member is 0, so a default-initialized value matches no flavor.
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
    
    internal enum BlockState
    {
        NeedMore = 0,    // block not completed, need more input or more output
        BlockDone,       // block flush performed
        FinishStarted,   // finish started, need only more output at next deflate
        FinishDone       // finish done, accept no more input or output
    }

    internal enum DeflateFlavor { Store, Fast, Slow }
}
