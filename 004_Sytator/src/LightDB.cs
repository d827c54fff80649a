/*
 * Wraps a native key/data store, reached through the LDB_* calls inherited from _LightDB, for
 * fixed-size keys of type K and data of type D. The constructor turns K and D into element byte
 * sizes and type codes and allocates native state in m_gmsl. One of the Open methods must succeed
 * before any other I/O, because CheckIO rejects calls while m_stPath is empty. Every record method
 * funnels into CallIo, which packs string and Complex values into byte buffers. It then dispatches
 * on the key type to a CallKey* method, and on the data type inside that method to an LDB_IO_CALL
 * overload, before decoding outputs back into the caller's arrays. Dispose and the finalizer close
 * and free the native state.
 */
using System;
using System.Linq;
using System.Text;
using System.Numerics;

namespace Sytator
{
    /// <summary>
    /// K and D must each be one of the types SizeOf knows, otherwise the constructor rejects them;
    /// the same key and data shape is sent on every open and every record call.
    /// </summary>
    public class LightDB<K, D> : _LightDB
    {
        /// <summary>
        /// Element counts passed to the constructor; CallIo uses them to pad or limit Complex
        /// arrays, and FieldIndex uses the data count as its upper bound.
        /// </summary>
        int m_KeyLength;
        int m_DataLength;
        /// <summary>
        /// m_sKey and m_sData are total byte sizes, element size times count; m_sKey1 and m_sData1
        /// are the size of one element, so a caller array of n elements is sent as n times that
        /// many bytes.
        /// </summary>
        int m_sKey;
        int m_sData;
        int m_sKey1;
        int m_sData1;
        /// <summary>
        /// Set only by Open(path, readOnly); while true it overrides whatever the ReadOnly setter
        /// stored in m_fReadOnly.
        /// </summary>
        Boolean m_fOpenReadOnly;
        Boolean m_fReadOnly;
        /// <summary>
        /// Allocated only when the key or data type is STRING or COMPLEX; those values travel as
        /// raw bytes in these buffers, and the buffers keep their contents from one call to the
        /// next.
        /// </summary>
        byte[] m_keyBuf;
        byte[] m_dataBuf;
        /// <summary>
        /// One-element holder used by GetField, SetField and DeleteRecord, so those calls send
        /// exactly one data element's worth of bytes.
        /// </summary>
        private D[] m_dummyData = new D[1];
        /// <summary>
        /// Two-slot key array reused by both indexers; it is shared by every indexer call on this
        /// instance.
        /// </summary>
        private K[] m_dummyKey = new K[2];

        /// <summary>
        /// Requires an open file; the flag is passed to the native verifier as 1 or 0.
        /// </summary>
        public void Verify(Boolean detailed_output)
        {
            CheckIO();
            LDB_Verify(m_gmsl, detailed_output ? 1 : 0);
        }
        public void Flush()
        {
            CheckIO();
            LDB_Flush(m_gmsl);
        }
        /// <summary>
        /// Mode 3 with a null buffer asks the native side only for the size of the user area,
        /// without copying anything.
        /// </summary>
        public int UserAreaSize
        {
            get
            {
                CheckIO();
                return LDB_UserArea(m_gmsl, null, 0, 3);
            }
        }
        /// <summary>
        /// The getter sizes a new array from UserAreaSize and fills it with mode 2; the setter
        /// writes the whole given array with mode 1, so value must not be null.
        /// </summary>
        public byte[] UserArea
        {
            get
            {
                CheckIO();
                var size = UserAreaSize;
                // A size of zero or less is treated as a badly created file and raised as an
                // error, instead of allocating an empty array.
                if (size <= 0)
                {
                    MException.Throw("LightDb ファイルが正しく作成されていません。");
                }
                var result = new byte[size];
                // A negative return from the copy is turned into the native error text.
                int ret = LDB_UserArea(m_gmsl, result, size, 2);
                if (ret < 0)
                {
                    MException.Throw(GetLdbMsg(ret));
                }
                return result;
            }
            set
            {
                CheckIO();
                // Writing is refused when ReadOnly is true, which includes files opened read-only
                // through Open.
                if (ReadOnly)
                {
                    MException.Throw("LightDb ファイルは書き込み禁止の状態です。");
                }
                int ret = LDB_UserArea(m_gmsl, value, value.Length, 1);
                if (ret < 0)
                {
                    MException.Throw(GetLdbMsg(ret));
                }
            }
        }
        /// <summary>
        /// Open state is tracked only by the stored path: the Open methods clear it before trying
        /// and set it after success, and Close and Dispose clear it.
        /// </summary>
        public Boolean IsOpened
        {
            get { return m_stPath != ""; }
        }
        public int KeyLength
        {
            get { return m_KeyLength; }
        }
        public int DataLength
        {
            get { return m_DataLength; }
        }
        /// <summary>
        /// A file opened read-only always reports true; otherwise the value last given to the
        /// setter is returned, so the setter can block writes on a writable file but cannot lift a
        /// read-only open.
        /// </summary>
        public Boolean ReadOnly
        {
            get {
                if (m_fOpenReadOnly) { return m_fOpenReadOnly; }
                return m_fReadOnly;
            }
            set { m_fReadOnly = value; }
        }

        /// <summary>
        /// Fetches the current message text from the native side through m_gmsl; the argument is
        /// not passed on. The bytes are read as Shift_JIS and returned as a .NET string.
        /// </summary>
        private String GetLdbMsg(int e)
        {
            string result = "";
            // Pre-fills the first 512 bytes with nonzero values before the native call writes up
            // to 511 bytes and returns their count in len.
            for (int i = 0; i < 512; i++)
            {
                m_sMsg[i] = (byte)(i + 1);
            }
            int len = LDB_GetMsg(m_gmsl, m_sMsg, 511);
            // Only the len bytes reported by LDB_GetMsg are converted, so the prefill beyond them
            // never reaches the result. On .NET Core and later, Shift_JIS requires the code-pages
            // encoding provider to be registered.
            byte[] sp = Encoding.Convert(Encoding.GetEncoding("Shift_JIS"), Encoding.Unicode, m_sMsg, 0, len);
            result = Encoding.Unicode.GetString(sp);
            return result;
        }
        /// <summary>
        /// Returns bytes per element for a supported type and 0 for any other type; the constructor
        /// treats 0 as unsupported.
        /// </summary>
        int SizeOf(System.Type t)
        {
            if (t == typeof(byte)) { return 1; }
            if (t == typeof(sbyte)) { return 1; }
            if (t == typeof(UInt16)) { return 2; }
            if (t == typeof(Int16)) { return 2; }
            if (t == typeof(UInt32)) { return 4; }
            if (t == typeof(Int32)) { return 4; }
            if (t == typeof(UInt64)) { return 8; }
            if (t == typeof(Int64)) { return 8; }
            if (t == typeof(Single)) { return 4; }
            if (t == typeof(Double)) { return 8; }
            // A string element counts as one UTF-16 code unit, so a key or data length of n holds
            // up to n characters in 2n bytes.
            if (t == typeof(String)) { return 2; }
            // Complex is stored as two 8-byte doubles, real part and then imaginary part.
            if (t == typeof(Complex)) { return 8 * 2; }
            return 0;
        }
        /// <summary>
        /// Placeholders only; the constructor replaces both through DbType.
        /// </summary>
        SYTATOR_TYPE_LIGHT_DB m_ldbKeyType = SYTATOR_TYPE_LIGHT_DB.UBYTE;
        SYTATOR_TYPE_LIGHT_DB m_ldbDataType = SYTATOR_TYPE_LIGHT_DB.UBYTE;
        /// <summary>
        /// Maps a supported .NET type to the type code sent to LDB_Open and used by CallIo's
        /// switches; any other type is passed to MException.Throw.
        /// </summary>
        SYTATOR_TYPE_LIGHT_DB DbType(System.Type t)
        {
            if (t == typeof(String)) { return SYTATOR_TYPE_LIGHT_DB.STRING; }
            if (t == typeof(byte)) { return SYTATOR_TYPE_LIGHT_DB.UBYTE; }
            if (t == typeof(sbyte)) { return SYTATOR_TYPE_LIGHT_DB.SBYTE; }
            if (t == typeof(UInt16)) { return SYTATOR_TYPE_LIGHT_DB.USHORT; }
            if (t == typeof(Int16)) { return SYTATOR_TYPE_LIGHT_DB.SSHORT; }
            if (t == typeof(UInt32)) { return SYTATOR_TYPE_LIGHT_DB.UINT; }
            if (t == typeof(Int32)) { return SYTATOR_TYPE_LIGHT_DB.SINT; }
            if (t == typeof(UInt64)) { return SYTATOR_TYPE_LIGHT_DB.ULONG; }
            if (t == typeof(Int64)) { return SYTATOR_TYPE_LIGHT_DB.SLONG; }
            if (t == typeof(Single)) { return SYTATOR_TYPE_LIGHT_DB.FLOAT; }
            if (t == typeof(Double)) { return SYTATOR_TYPE_LIGHT_DB.DOUBLE; }
            if (t == typeof(Complex)) { return SYTATOR_TYPE_LIGHT_DB.COMPLEX; }
            MException.Throw("LighDB が扱えないキー・データタイプが指定されました。");
            return 0;
        }
        /// <summary>
        /// Empty string means not open; after a successful open it holds the full path.
        /// </summary>
        String m_stPath = "";
        Type m_typeKey = typeof(K);
        Type m_typeData = typeof(D);
        /// <summary>
        /// Message buffer for GetLdbMsg; it is larger than the 511 bytes requested.
        /// </summary>
        byte[] m_sMsg = new byte[520];

        /// <summary>
        /// Counts must be positive. For example, LightDB&lt;int, double&gt;(2, 3) gives m_sKey1 =
        /// 4, m_sKey = 8, m_sData1 = 8 and m_sData = 24.
        /// </summary>
        public LightDB(int keySize, int dataSize)
        {
            if (keySize <= 0 || dataSize <= 0)
            {
                MException.Throw("キー、またはデータの要素数はゼロ以上でなければなりません。");
            }
            m_sKey1 = SizeOf(m_typeKey);
            if (m_sKey1 <= 0)
            {
                MException.Throw("LighDB に使用できないキータイプがコンストラクターに指定されました。");
            }
            // Example for a string key of length 10: 2 bytes times 10 gives m_sKey = 20, so at
            // most 10 UTF-16 code units fit.
            m_sKey = m_sKey1 * keySize;
            m_sData1 = SizeOf(m_typeData);
            if (m_sData1 <= 0)
            {
                MException.Throw("LighDB に使用できないデータタイプがコンストラクターに指定されました。");
            }
            m_sData = m_sData1 * dataSize;
            m_ldbKeyType = DbType(m_typeKey);
            m_ldbDataType = DbType(m_typeData);
            // Only STRING and COMPLEX values need a byte staging buffer; numeric arrays are handed
            // to the native call as they are.
            if (m_ldbKeyType == SYTATOR_TYPE_LIGHT_DB.STRING || m_ldbKeyType == SYTATOR_TYPE_LIGHT_DB.COMPLEX)
            {
                m_keyBuf = new byte[m_sKey];
            }
            if (m_ldbDataType == SYTATOR_TYPE_LIGHT_DB.STRING || m_ldbDataType  == SYTATOR_TYPE_LIGHT_DB.COMPLEX)
            {
                m_dataBuf = new byte[m_sData];
            }
            m_KeyLength = keySize;
            m_DataLength = dataSize;
            m_stPath = "";
            // LDB_Alloc returning 0 is treated as out of memory; a nonzero m_gmsl is what Dispose
            // later checks before freeing.
            m_gmsl = LDB_Alloc();
            if (m_gmsl == 0)
            {
                MException.Throw("メモリーが不足して LightDB クラスを作成できません。");
            }
            m_type = SYTATOR_TYPE.TYPE_LIGHT_DB;
        }
        /// <summary>
        /// Guard used by every I/O entry point; it only checks m_stPath, not m_gmsl.
        /// </summary>
        void CheckIO()
        {
            if (m_stPath == "")
            {
                MException.Throw("LightDB ファイルはオープンされていません。");
            }
        }
        /// <summary>
        /// Writes the key into slot 0 of the shared two-slot array and passes the whole array, so
        /// the key byte count CallIo computes is two elements' worth, with slot 1 keeping its last
        /// value.
        /// </summary>
        public D this[K k]
        {
            get { m_dummyKey[0] = k; return GetField(m_dummyKey); }
            set {m_dummyKey[0] = k; SetField(m_dummyKey, value); }
        }
        /// <summary>
        /// Two-part key form; fills both slots of the shared array and routes through GetField or
        /// SetField on the current FieldIndex.
        /// </summary>
        public D this[K k1, K k2]
        {
            get { m_dummyKey[0] = k1; m_dummyKey[1] = k2; return GetField(m_dummyKey); }
            set { m_dummyKey[0] = k1; m_dummyKey[1] = k2; SetField(m_dummyKey, value); }
        }
        /// <summary>
        /// Runs Dispose so native state is released even if the caller never disposed the object.
        /// </summary>
        ~LightDB() {
            Dispose();
        }
        /// <summary>
        /// Closes and frees m_gmsl, then zeroes it, so a second call, for example from the
        /// finalizer after an explicit Dispose, returns at the guard.
        /// </summary>
        public override void Dispose()
        {
            if (m_gmsl == 0) { return; }
            LDB_Close(m_gmsl);
            LDB_Free(m_gmsl);
            m_stPath = "";
            base.Dispose();
            m_gmsl = 0;
        }

        /// <summary>
        /// Opens with mode bytes "N " and zero user and optKey values; the key and data type codes
        /// and byte sizes from the constructor are sent with every open.
        /// </summary>
        public void OpenNew(String stDbPath)
        {
            int user = 0;
            int optKey = 0;
            // Clearing the path first leaves the object reported as closed if the native open
            // fails.
            m_stPath = "";
            Encoding jisEncoding = Encoding.GetEncoding("Shift_JIS");
            // The path plus a NUL is encoded to UTF-16, then converted to Shift_JIS, so the native
            // side receives NUL-terminated Shift_JIS bytes.
            int ret = LDB_Open(m_gmsl, Encoding.Convert(Encoding.Unicode, jisEncoding, Encoding.Unicode.GetBytes(stDbPath + "\0")),
                                        Encoding.ASCII.GetBytes("N "),
                                        (int)m_ldbKeyType, m_sKey, (int)m_ldbDataType, m_sData, user, optKey);
            if (ret != 0) {
                MException.Throw(GetLdbMsg(ret));
            }
            // Only a zero return counts as success; the stored path is made absolute.
            m_stPath = System.IO.Path.GetFullPath(stDbPath);
        }
        /// <summary>
        /// Same sequence as OpenNew, but sends the mode bytes "NT".
        /// </summary>
        public void OpenRenew(String stDbPath)
        {
            int user = 0;
            int optKey = 0;
            m_stPath = "";
            Encoding jisEncoding = Encoding.GetEncoding("Shift_JIS");
            int ret = LDB_Open(m_gmsl, Encoding.Convert(Encoding.Unicode, jisEncoding, Encoding.Unicode.GetBytes(stDbPath + "\0")),
                                        Encoding.ASCII.GetBytes("NT"),
                                        (int)m_ldbKeyType, m_sKey, (int)m_ldbDataType, m_sData, user, optKey);
            if (ret != 0)
            {
                MException.Throw(GetLdbMsg(ret));
            }
            m_stPath = System.IO.Path.GetFullPath(stDbPath);
        }
        public void Open(String stDbPath)
        {
            Open(stDbPath, false);
        }
        /// <summary>
        /// Sends mode bytes "OR" or "OW" according to readOnly, and on success records the flag so
        /// ReadOnly reports true for a read-only open.
        /// </summary>
        public void Open(String stDbPath, Boolean readOnly)
        {
            int user = 0;
            int optKey = 0;
            m_stPath = "";
            byte[] mode;
            if (readOnly)
            {
                mode = Encoding.ASCII.GetBytes("OR");
            }
            else
            {
                mode = Encoding.ASCII.GetBytes("OW");
            }
            Encoding jisEncoding = Encoding.GetEncoding("Shift_JIS");
            int ret = LDB_Open(m_gmsl, Encoding.Convert(Encoding.Unicode, jisEncoding, Encoding.Unicode.GetBytes(stDbPath + "\0")),
                                        mode,
                                        (int)m_ldbKeyType, m_sKey, (int)m_ldbDataType, m_sData, user, optKey);
            if (ret != 0)
            {
                MException.Throw(GetLdbMsg(ret));
            }
            // Set only after a successful open, so a failed read-only attempt leaves the previous
            // flag in place.
            m_fOpenReadOnly = readOnly;
            m_stPath = System.IO.Path.GetFullPath(stDbPath);
        }

        /// <summary>
        /// When open, the user area is read first; if its size is not positive or the read fails,
        /// an exception is raised before the path is cleared and LDB_Close is called.
        /// </summary>
        public void Close()
        {
            if (IsOpened)
            {
                byte[] ba = UserArea;
            }
            m_stPath = "";
            // m_gmsl is kept, so the same instance can be opened again; only Dispose frees it.
            LDB_Close(m_gmsl);
        }
        #region CallIO
        /// <summary>
        /// CallKeyCOMPLEX and the CallKey* methods below differ only in the element type of the key
        /// array they accept. Each one switches on the data type to choose the matching LDB_IO_CALL
        /// overload.
        /// </summary>
        int CallKeyCOMPLEX(int iFunc, byte[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    // Complex data has already been packed into m_dataBuf by CallIo; sData here is
                    // the caller's element count times 16.
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    // Because D is the type behind m_ldbDataType, Enumerable.Cast returns the
                    // caller's own array and the cast succeeds. Native reads and writes then land
                    // directly in the caller's array.
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    // String data always passes the full padded buffer size m_sData, not the
                    // trimmed length that CallIo computed.
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                // Returning 0 here is read by CallIo as success.
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of doubles, obtained from the caller's K[] by Cast; data dispatch is the same
        /// as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeyDOUBLE(int iFunc, double[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of floats; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeyFLOAT(int iFunc, float[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of signed bytes; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeySBYTE(int iFunc, sbyte[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of ints; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeySINT(int iFunc, int[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of longs; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeySLONG(int iFunc, long[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of shorts; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeySSHORT(int iFunc, short[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of bytes; CallIo also uses this method for string keys, passing m_keyBuf.
        /// </summary>
        int CallKeyUBYTE(int iFunc, byte[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of unsigned ints; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeyUINT(int iFunc, uint[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of unsigned longs; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeyULONG(int iFunc, ulong[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Key array of unsigned shorts; data dispatch is the same as in CallKeyCOMPLEX.
        /// </summary>
        int CallKeyUSHORT(int iFunc, ushort[] key, int sKey, D[] data, int sData)
        {
            switch (m_ldbDataType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, sData);
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Double[])data.Cast<Double>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Single[])data.Cast<Single>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (sbyte[])data.Cast<sbyte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int32[])data.Cast<Int32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int64[])data.Cast<Int64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (Int16[])data.Cast<Int16>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, m_dataBuf, m_sData);
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (byte[])data.Cast<byte>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt32[])data.Cast<UInt32>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt64[])data.Cast<UInt64>(), sData);
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    return LDB_IO_CALL(iFunc, m_gmsl, key, sKey, (UInt16[])data.Cast<UInt16>(), sData);
                default:
                    return 0;
            }
        }
        /// <summary>
        /// iFunc selects the native operation. In key_action and data_action, bit 1 packs the
        /// caller's value into the buffers before the call and bit 2 copies the result back after
        /// it; changeDb marks writes, which ReadOnly blocks. Returns 0 on success or the positive
        /// native status, and a negative status goes to MException.Throw.
        /// </summary>
        int CallIo(int iFunc, K[] Key, int key_action, D[] Data, int data_action, Boolean changeDb)
        {
            int key = 0;
            // Byte counts come from the caller's array length, not the constructor counts; for
            // example, two int keys give 8 bytes.
            int sKey = Key.Length * m_sKey1;
            int sData = 0;
            if (Data != null)
            {
                sData = Data.Length * m_sData1;
            }

            CheckIO();
            // The read-only check runs after CheckIO, so a closed file reports "not open" before
            // "write-protected".
            if (changeDb && ReadOnly)
            {
                MException.Throw("データベースファイルは書き込み禁止の状態です。");
            }
            // 入力時に文字列の長さが変わる場合長さ調整、配列のバッファ交換
            if ((m_ldbKeyType == SYTATOR_TYPE_LIGHT_DB.STRING))
            {
                // Only element 0 of the key array is used as the string. Its UTF-16 byte count is
                // capped at m_sKey and the rest of m_keyBuf is zeroed so no earlier key's bytes
                // remain.
                if ((key_action & 1) != 0)
                {
                    String[] sp = (String[])Key.Cast<String>();
                    sKey = sp[0].Length * m_sKey1;
                    // Example: with m_sKey = 16, "abc" gives 6 bytes, bytes 6 to 15 become 0; a
                    // 10-character string gives 20, cut to 16, so only the first 8 characters are
                    // stored.
                    sKey = (sKey < m_sKey) ? sKey : m_sKey;
                    Buffer.BlockCopy(Encoding.Unicode.GetBytes(sp[0]), 0, m_keyBuf, 0, sKey);
                    for (int i = sKey; i < m_sKey; i++)
                    {
                        m_keyBuf[i] = 0;
                    }
                }
            }
            if ((m_ldbKeyType == SYTATOR_TYPE_LIGHT_DB.COMPLEX))
            {
                if ((key_action & 1) != 0)
                {
                    // Always writes exactly m_KeyLength elements of 16 bytes each: missing caller
                    // elements become Complex.Zero and extra caller elements are ignored.
                    Complex[] cp = (Complex[])Key.Cast<Complex>();
                    int len = cp.Length;
                    int j = 0;
                    for (int i = 0; i < m_KeyLength; i++)
                    {
                        Complex c;
                        if (i < len)
                        {
                            c = cp[i];
                        }
                        else
                        {
                            c = Complex.Zero;
                        }
                        // BitConverter uses the machine's byte order, and the output decoding
                        // further down reads the values back the same way.
                        Buffer.BlockCopy(BitConverter.GetBytes(c.Real), 0, m_keyBuf, j, 8); j += 8;
                        Buffer.BlockCopy(BitConverter.GetBytes(c.Imaginary), 0, m_keyBuf, j, 8); j += 8;
                    }

                }
            }
            if ((m_ldbDataType == SYTATOR_TYPE_LIGHT_DB.STRING))
            {
                if ((data_action & 1) != 0)
                {
                    // Same packing as for string keys: only element 0 is used, its length is
                    // capped at m_sData bytes and the rest of m_dataBuf is zero-filled.
                    String[] sp = (String[])Data.Cast<String>();
                    sData = sp[0].Length * m_sData1;
                    sData = (sData < m_sData) ? sData : m_sData;
                    Buffer.BlockCopy(Encoding.Unicode.GetBytes(sp[0]), 0, m_dataBuf, 0, sData);
                    for (int i = sData; i < m_sData; i++)
                    {
                        m_dataBuf[i] = 0;
                    }
                }
            }
            // Data is padded or limited to m_DataLength elements exactly as for Complex keys.
            if ((m_ldbDataType == SYTATOR_TYPE_LIGHT_DB.COMPLEX))
            {
                if ((data_action & 1) != 0)
                {
                    Complex[] cp = (Complex[])Data.Cast<Complex>();
                    int len = cp.Length;
                    int j = 0;
                    for (int i = 0; i < m_DataLength; i++)
                    {
                        Complex c;
                        if (i < len)
                        {
                            c = cp[i];
                        }
                        else
                        {
                            c = Complex.Zero;
                        }
                        Buffer.BlockCopy(BitConverter.GetBytes(c.Real), 0, m_dataBuf, j, 8); j += 8;
                        Buffer.BlockCopy(BitConverter.GetBytes(c.Imaginary), 0, m_dataBuf, j, 8); j += 8;
                    }
                }
            }
            // Numeric keys pass the caller's own array through Cast, so the native side can
            // overwrite it; string and Complex keys pass m_keyBuf instead.
            switch(m_ldbKeyType)
            {
                case SYTATOR_TYPE_LIGHT_DB.COMPLEX:
                    key = CallKeyCOMPLEX(iFunc, m_keyBuf, sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.DOUBLE:
                    key = CallKeyDOUBLE(iFunc, (Double[])Key.Cast<Double>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.FLOAT:
                    key = CallKeyFLOAT(iFunc, (Single[])Key.Cast<Single>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.SBYTE:
                    key = CallKeySBYTE(iFunc, (sbyte[])Key.Cast<sbyte>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.SINT:
                    key = CallKeySINT(iFunc, (Int32[])Key.Cast<Int32>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.SLONG:
                    key = CallKeySLONG(iFunc, (Int64[])Key.Cast<Int64>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.SSHORT:
                    key = CallKeySSHORT(iFunc, (Int16[])Key.Cast<Int16>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.STRING:
                    // String keys always pass the full buffer size m_sKey, so stored keys share
                    // one fixed width.
                    key = CallKeyUBYTE(iFunc, m_keyBuf, m_sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.UBYTE:
                    key = CallKeyUBYTE(iFunc, (byte[])Key.Cast<byte>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.UINT:
                    key = CallKeyUINT(iFunc, (uint[])Key.Cast<uint>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.ULONG:
                    key = CallKeyULONG(iFunc, (ulong[])Key.Cast<ulong>(), sKey, Data, sData);
                    break;
                case SYTATOR_TYPE_LIGHT_DB.USHORT:
                    key = CallKeyUSHORT(iFunc, (UInt16[])Key.Cast<UInt16>(), sKey, Data, sData);
                    break;
            }
            // A negative status is sent to MException.Throw with the native message text.
            if (key < 0)
            {
                MException.Throw(GetLdbMsg(key));
            }
            // A positive status is returned as it is, and none of the output decoding below runs,
            // so the caller's string and Complex values stay as they were.
            if (key != 0) {
                return key;
            }

            // 出力時に長さを調整
            if ((m_ldbKeyType == SYTATOR_TYPE_LIGHT_DB.STRING))
            {
                // The decoded length ends after the last nonzero byte of m_keyBuf. Example with
                // m_sKey = 16 holding "ab": the last nonzero byte is at index 2, giving 3, which
                // rounds up to 4 and decodes as "ab".
                if ((key_action & 2) != 0)
                {
                    sKey = m_sKey - 1;
                    for (; sKey >= 0; sKey--)
                    {
                        if (m_keyBuf[sKey] != 0)
                        {
                            break;
                        }
                    }
                    sKey++;
                    // An all-zero buffer leaves 0 here; it becomes 2 bytes, which decode to a
                    // single NUL character instead of an empty string.
                    if (sKey <= 0) { sKey = 2; }
                    // The length is rounded up to even so no UTF-16 code unit is split; m_sKey is
                    // always even, so the result never passes the buffer end.
                    if (sKey % 2 != 0) { sKey++; }

                    // Cast returns the caller's array itself, so this assignment replaces the
                    // caller's key string in place.
                    String[] sp = (String[])Key.Cast<String>();
                    sp[0] = Encoding.Unicode.GetString(m_keyBuf, 0, sKey);
                }
            }
            if ((m_ldbKeyType == SYTATOR_TYPE_LIGHT_DB.COMPLEX))
            {
                if ((key_action & 2) != 0)
                {
                    // Fills at most the smaller of the caller's array length and m_KeyLength,
                    // reading each element as real and imaginary doubles 16 bytes apart.
                    Complex[] cp = (Complex[])Key.Cast<Complex>();
                    int len = cp.Length;
                    int j = 0;
                    for (int i = 0; i < m_KeyLength; i++)
                    {
                        if (i >= len)
                        {
                            break;
                        }
                        cp[i] = new Complex(BitConverter.ToDouble(m_keyBuf, j), BitConverter.ToDouble(m_keyBuf, j + 8)); j += 16;
                    }
                }
            }
            if ((m_ldbDataType == SYTATOR_TYPE_LIGHT_DB.STRING))
            {
                if ((data_action & 2) != 0)
                {
                    // Same trailing-zero trim, even rounding and all-zero rule as for string keys,
                    // applied to m_dataBuf.
                    sData = m_sData - 1;
                    for (; sData >= 0; sData--)
                    {
                        if (m_dataBuf[sData] != 0)
                        {
                            break;
                        }
                    }
                    sData++;
                    if (sData <= 0) { sData = 2; }
                    if (sData % 2 != 0) { sData++; }

                    // Writes the decoded string into element 0 of the caller's data array, which
                    // is m_dummyData when called from GetField.
                    String[] sp = (String[])Data.Cast<String>();
                    sp[0] = Encoding.Unicode.GetString(m_dataBuf, 0, sData);
                }
            }
            if ((m_ldbDataType == SYTATOR_TYPE_LIGHT_DB.COMPLEX))
            {
                if ((data_action & 2) != 0)
                {
                    // Copies back at most the smaller of the caller's array length and
                    // m_DataLength elements.
                    int len = Data.Length;
                    int j = 0;
                    for (int i = 0; i < m_DataLength; i++)
                    {
                        if (i >= len)
                        {
                            break;
                        }
                        Data.SetValue(new Complex(BitConverter.ToDouble(m_dataBuf, j), BitConverter.ToDouble(m_dataBuf, j + 8)), i); j += 16;
                    }
                }
            }
            return 0;
        }
        #endregion CallIO
        #region iApiCall
        /// <summary>
        /// Operation 0 packs both the key and the data in and requires a writable file; the return
        /// value is the native status.
        /// </summary>
        public int AddRecord(K[] Key, D[] Data)
        {
            return CallIo(0, Key, 1, Data, 1, true);
        }

        /// <summary>
        /// Operation 1 packs the key in and reads the data out; the key is not written back.
        /// </summary>
        public int ReadRecord(K[] Key, D[] Data)
        {
            return CallIo(1, Key, 1, Data, 2, false);
        }

        /// <summary>
        /// Operation 2 packs both the key and the data in and requires a writable file.
        /// </summary>
        public int SetupRecord(K[] Key, D[] Data)
        {
            return CallIo(2, Key, 1, Data, 1, true);
        }

        /// <summary>
        /// Operation 11 packs both the key and the data in and requires a writable file.
        /// </summary>
        public int ChangeRecord(K[] Key, D[] Data)
        {
            return CallIo(11, Key, 1, Data, 1, true);
        }

        /// <summary>
        /// Operation 3 packs only the key in; the dummy one-element data array is passed with no
        /// action, so only its byte size of one element is sent.
        /// </summary>
        public int DeleteRecord(K[] Key)
        {
            return CallIo(3, Key, 1, m_dummyData, 0, true);
        }

        /// <summary>
        /// Operation 4 and the reads below it pass key_action 2, so a numeric key array goes to the
        /// native side as it is. String and Complex keys are not repacked, so m_keyBuf still holds
        /// the key from the previous call.
        /// </summary>
        public int GetMinimumRecord(K[] Key, D[] Data)
        {
            return CallIo(4, Key, 2, Data, 2, false);
        }
        public int GetMaximumRecord(K[] Key, D[] Data)
        {
            return CallIo(5, Key, 2, Data, 2, false);
        }

        /// <summary>
        /// Operation 6 returns a key and its data through the caller's arrays; string and Complex
        /// keys start from m_keyBuf as the previous call left it.
        /// </summary>
        public int GetNextRecord(K[] Key, D[] Data)
        {
            return CallIo(6, Key, 2, Data, 2, false);
        }

        public int GetPrevRecord(K[] Key, D[] Data)
        {
            return CallIo(7, Key, 2, Data, 2, false);
        }

        /// <summary>
        /// Operation 8 uses the same key and data output handling as the other positional reads.
        /// </summary>
        public int RereadRecord(K[] Key, D[] Data)
        {
            return CallIo(8, Key, 2, Data, 2, false);
        }

        /// <summary>
        /// Stored natively as a byte offset and exposed as an element index; for example, with
        /// double data an index of 2 is an offset of 16, and reading it back divides by 8.
        /// </summary>
        public int FieldIndex
        {
            get { return LDB_GetFieldOffset(m_gmsl) / m_sData1; }
            set {
                // String data is one value in one buffer, so only index 0 is accepted for it.
                if (value != 0 && m_ldbDataType == SYTATOR_TYPE_LIGHT_DB.STRING)
                {
                    MException.Throw("文字列データのインデックスを変更することはできません。");
                }

                if (value < 0 || value >= m_DataLength)
                {
                    MException.Throw("データ配列の範囲外です。");
                }
                // Valid indexes run from 0 to DataLength minus 1; the offset is sent without
                // CheckIO, unlike the record calls.
                LDB_SetFieldOffset(m_gmsl, value * m_sData1);
            }
        }
        /// <summary>
        /// Operation 9 reads one element, at the current FieldIndex position, into m_dummyData. A
        /// positive status returns default(D) instead of failing.
        /// </summary>
        public D GetField(K[] Key)
        {
            int ret = CallIo(9, Key, 1, m_dummyData, 2, false);
            // A negative status has already been passed to MException.Throw inside CallIo; only
            // positive statuses reach this check.
            if (ret != 0)
            {
                return default(D);
            }
            return m_dummyData[0];
        }

        /// <summary>
        /// Stores the value in the shared one-element array and sends it with operation 10 as
        /// input; the file must be writable.
        /// </summary>
        public int SetField(K[] Key, D d)
        {
            m_dummyData[0] = d;
            return CallIo(10, Key, 1, m_dummyData, 1, true);
        }
        #endregion
    }
}
