/*
 * Declares field-only value types and a numbered type-code enumeration, with no behavior of their
 * own.
 */
using System;

namespace Sytator
{
    public struct INDEX_PAIR
    {
        public int Index;
        public int ArrayIndex;
    }

    public enum SYTATOR_TYPE_LIGHT_DB : int
    {
        /// <summary>
        /// Codes start at 1, so STRING is 12 and a zero default matches no member.
        /// </summary>
        UBYTE = 1,
        SBYTE,
        USHORT,
        SSHORT,
        UINT,
        SINT,
        ULONG,
        SLONG,
        FLOAT,
        DOUBLE,
        COMPLEX,
        STRING,
    }

    struct VectorElement
    {
        public double re;
        public double im;
        public int I;
    }

}
