namespace Solralix
{
    /// <summary>
    /// Callbacks invoked around block processing, with the largest block size and the nonzero
    /// count.
    /// </summary>
    internal delegate void InitiateBlocks(Processor pr,int maxBlockSize,int max_non_zeros);
    internal delegate void FinalizeBlocks(Processor pr);

    /// <summary>
    /// GVector -
    /// abstraction of a "Vector" over 
    ///   element types, and type of sorting/comparison functions
    ///   identity of dimension
    /// </summary>
    internal interface GVector<T> : GSortable<T>
    {
        T this[int i] { get; set; }
    }
    /// <summary>
    /// GComparable -
    /// interface for obtaining comparison value of two vector elements
    /// </summary>
    internal interface GComparable<T>
    {
        /// <summary>
        /// Returns the sign of element i compared with v, in the manner of Comparer.
        /// </summary>
        int Compare(int i, T v);
    }

    /// <summary>
    /// GSortable -
    /// An interface for sorting
    /// &
    /// identification of dimension of the vector
    /// </summary>
    internal interface GSortable<T> : GComparable<T>, GDimension1
    {
        /// <summary>
        /// Sorting works in place through Swap and Compare, so an implementation never exposes its
        /// storage.
        /// </summary>
        void Swap(int i, int j);
    }

    /// <summary>
    /// GMatrix abstraction of 2 dimensional array
    /// </summary>
    internal interface GMatrix<T> : GDimension2
    {
        T this[int i, int j] { get; set; }
    }

    internal interface GDimension1
    {
        /// <summary>
        /// Length
        /// </summary>
        int Length { get; }
        /// <summary>
        /// Count is settable, unlike Length, so the used part can be smaller than the capacity.
        /// </summary>
        int Count { get; set; }
    }

    internal interface GDimension2
    {
        /// <summary>
        /// LengthH
        /// </summary>
        int LengthH { get; }
        /// <summary>
        /// LengthV
        /// </summary>
        int LengthV { get; }
    }
}
