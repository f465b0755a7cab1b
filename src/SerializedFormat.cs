namespace LorleDor
{
    /// <summary>
    /// Determines whether each of the objects in the Messages namespace are
    /// serialized to a Binary file or XML Document.
    /// 
    /// The default is Binary.
    /// </summary>
    internal enum SerializedFormat
    {
        /// <summary>
        /// Binary - the default.
        /// </summary>
        Binary,
        /// <summary>
        /// An XML Document.
        /// </summary>
        Document
    }
}
