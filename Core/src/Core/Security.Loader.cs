/*
 * Declares marker attributes, a per-thread value union, and the state of a resource loader, two
 * cipher wrappers and a DEFLATE decompressor. ResourceLoader's static constructor reads one named
 * manifest resource from the executing assembly and passes the bytes through Decompressor.Inflate,
 * keeping only the inflated result. It also parses the key text to an int, and creates a Hashtable
 * cache only when the flag text is "1". AesCipher and DesCipher find their algorithm type by name
 * through reflection and create it with Activator, so they hold the instance as a plain object.
 * ValueUnion overlays an int, a uint, a float and four bytes on the same 32 bits so that one can
 * be read back as another.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using Crypto;
using Interop;
using Shared;
using Core;
using Resources;
using Delegates;

namespace Core
{
    [InternalMark]
    [SkipMark]
    internal static class RuntimeHandles
    {
        private static ModuleHandle moduleHandle;

        private static char[] buffer;
    }

    #region [Atributes]

    /// <summary>
    /// Empty marker attribute with no AttributeUsage, so it can go on any target, as it does on the
    /// class above and the delegate below.
    /// </summary>
    internal sealed class InternalMarkAttribute : Attribute
    {
    }

    internal sealed class SkipMarkAttribute : Attribute
    {
    }

    #endregion
}

namespace Delegates
{
    /// <summary>
    /// Security.Resolver and the Decoder fields of SFloat and SInt are of this type; they are
    /// called with fixed ints to get strings.
    /// </summary>
    [InternalMark]
    [SkipMark]
    internal delegate string StringDecoder(int i);
}

namespace Shared
{
    /// <summary>
    /// A static union shared by every secure type, one per thread. Each read or write goes through
    /// it, so callers on different threads do not interfere.
    /// </summary>
    internal static class SharedStore
    {
        /// <summary>
        /// ThreadStatic gives each thread its own Union, starting at its default value; it has no
        /// inline initializer, since an initializer would run only for the first thread.
        /// </summary>
        [ThreadStatic]
        public static ValueUnion Union;
    }
}

namespace Resources
{
    internal sealed partial class ResourceLoader
    {
        /// <summary>
        /// This runs once, before the first use of ResourceLoader; an exception thrown here
        /// surfaces as TypeInitializationException and leaves the type unusable.
        /// </summary>
        static ResourceLoader()
        {
            int num = 0;
            byte[] array = null;
            // Any text other than exactly "1" leaves useCache false and cache null.
            if (ResourceLoader.useCacheFlag == "1")
            {
                ResourceLoader.useCache = true;
                ResourceLoader.cache = new System.Collections.Hashtable();
            }
            // Convert.ToInt32 throws FormatException if the text is not a whole number.
            ResourceLoader.key = Convert.ToInt32(ResourceLoader.keyText);
            Assembly assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null when no resource has this name, and the
            // Length access below then throws inside the static constructor.
            using (Stream manifestResourceStream = assembly.GetManifestResourceStream("{1babf0c6-69eb-4cec-b65b-5bd9fe0820e0}"))
            {
                // Converting the long length throws OverflowException for resources longer than
                // int.MaxValue bytes.
                num = Convert.ToInt32(manifestResourceStream.Length);
                array = new byte[num];
                manifestResourceStream.Read(array, 0, num);
                ResourceLoader.data = Decompressor.Inflate(array);
                // Dropping the reference leaves only the inflated copy reachable, so the
                // compressed bytes can be collected.
                array = null;
                manifestResourceStream.Close();
            }
        }

        /// <summary>
        /// Static field initializers run before the static constructor body even though they appear
        /// after it, so these values are in place when the constructor reads them.
        /// </summary>
        private static string useCacheFlag = "0";

        private static string keyText = "182";

        private static byte[] data = null;

        private static System.Collections.Hashtable cache = null;

        private static bool useCache = false;

        private static int key = 0;

    }

    #region [AES]

    internal sealed partial class AesCipher : IDisposable
    {
        /// <summary>
        /// Other load errors propagate; only FileNotFoundException switches to RijndaelManaged in
        /// mscorlib.
        /// </summary>
        public AesCipher()
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load("System.Core, Version=2.0.5.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e");
                this.cipherType = assembly.GetType("System.Security.Cryptography.AesManaged");
            }
            catch (FileNotFoundException)
            {
                assembly = Assembly.Load("mscorlib");
                this.cipherType = assembly.GetType("System.Security.Cryptography.RijndaelManaged");
            }
            // If GetType found no type, cipherType is null and this call throws
            // ArgumentNullException; otherwise the instance can only be used by reflection on
            // cipherType.
            this.cipherInstance = Activator.CreateInstance(this.cipherType);
        }

        public void Dispose()
        {
            // DisposeCipher lives in the other part of this partial class.
            this.DisposeCipher();
        }

        private readonly Type cipherType;

        private readonly object cipherInstance;
    }

    #endregion
}

namespace Crypto
{
    internal sealed partial class DesCipher : IDisposable
    {
        public DesCipher()
        {
            // No fallback here: a load or lookup failure propagates straight to the caller.
            Assembly assembly = Assembly.Load("mscorlib");
            this.cipherType = assembly.GetType("System.Security.Cryptography.DESCryptoServiceProvider");
            this.cipherInstance = Activator.CreateInstance(this.cipherType);
        }

        public void Dispose()
        {
            this.DisposeCipher();
        }

        private readonly Type cipherType;

        private readonly object cipherInstance;
    }

    #region [Inflate]

    internal sealed partial class Decompressor
    {
        internal sealed class InflateContext
        {
            /// <summary>
            /// A null array throws on array.Length before any state is usable.
            /// </summary>
            public InflateContext(byte[] array)
            {
                this.input = new InputBuffer();
                this.output = new OutputWindow();
                this.mode = 2;
                this.input.SetInput(array, 0, array.Length);
            }

            private static readonly int[] lengthBase;

            private static readonly int[] lengthExtraBits;

            private static readonly int[] distanceBase;

            private static readonly int[] distanceExtraBits;

            private int mode;

            private int neededBits;

            private int repeatLength;

            private int repeatDistance;

            private int uncompressedLength;

            private bool isLastBlock;

            private InputBuffer input;

            private OutputWindow output;

            private BlockDecoder blockDecoder;

            private HuffmanTree literalTree;

            private HuffmanTree distanceTree;
        }

        internal sealed partial class InputBuffer
        {
            public InputBuffer()
            {
            }

            private byte[] buffer;

            private int start = 0;

            private int end = 0;

            private uint bitBuffer = 0U;

            private int bitsInBuffer = 0;
        }

        internal sealed class OutputWindow
        {
            public OutputWindow()
            {
            }

            /// <summary>
            /// 32768 bytes is the largest back-reference distance DEFLATE allows, so the window
            /// must keep at least that much recent output.
            /// </summary>
            private byte[] window = new byte[32768];

            private int end = 0;

            private int used = 0;
        }

        internal sealed partial class HuffmanTree
        {
            static HuffmanTree()
            {
                // Fixed literal/length code lengths from DEFLATE over 288 symbols: the loops give
                // 0–143 length 8, 144–255 length 9, 256–279 length 7 and 280–287 length 8.
                byte[] array = new byte[288];
                int i = 0;
                while (i < 144)
                {
                    array[i++] = 8;
                }
                while (i < 256)
                {
                    array[i++] = 9;
                }
                while (i < 280)
                {
                    array[i++] = 7;
                }
                while (i < 288)
                {
                    array[i++] = 8;
                }
                HuffmanTree.FixedLiterals = new HuffmanTree(array);
                // The fixed distance code has 32 symbols, all of length 5.
                array = new byte[32];
                i = 0;
                while (i < 32)
                {
                    array[i++] = 5;
                }
                HuffmanTree.FixedDistances = new HuffmanTree(array);
            }

            public HuffmanTree(byte[] codeLengths)
            {
                // The tree is built once here, so FixedLiterals and FixedDistances are built a
                // single time, in the static constructor.
                this.BuildTree(codeLengths);
            }

            private short[] tree;

            public static readonly HuffmanTree FixedLiterals;

            public static readonly HuffmanTree FixedDistances;
        }

        internal sealed class BlockDecoder
        {
            public BlockDecoder()
            {
            }

            private static readonly int[] repeatMin;

            private static readonly int[] repeatBits;

            private byte[] codeLengthLengths;

            private byte[] literalDistanceLengths;

            private HuffmanTree codeLengthTree;

            private int mode;

            private int literalCount;

            private int distanceCount;

            private int codeLengthCount;

            private int totalCount;

            private int repeatSymbol;

            private byte lastLength;

            private int pointer;

            private static readonly int[] codeLengthOrder;
        }

        internal sealed class ReadOnlyMemoryStream : MemoryStream
        {
            /// <summary>
            /// Passing false makes the stream non-writable, so Write throws NotSupportedException;
            /// MemoryStream wraps the given array rather than copying it.
            /// </summary>
            public ReadOnlyMemoryStream(byte[] array) : base(array, false)
            {
            }
        }

        internal sealed class StaticTables
        {
            private static readonly int[] lengthCodes;

            private static readonly byte[] lengthExtraBits;

            private static readonly short[] literalCodes;

            private static readonly byte[] literalLengths;

            private static readonly short[] distanceCodes;

            private static readonly byte[] distanceLengths;
        }
    }

    #endregion
}

namespace Interop
{
    /// <summary>
    /// Every field starts at offset 0 except Byte1 to Byte3, so writing one member changes the
    /// others; for example AsFloat = 1.0f reads back as AsUInt 0x3F800000, and which Byte field
    /// holds the high byte depends on the platform's byte order.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct ValueUnion
    {
        [FieldOffset(0)]
        public uint AsUInt;
        [FieldOffset(0)]
        public int AsInt;
        [FieldOffset(0)]
        public float AsFloat;
        [FieldOffset(0)]
        public byte Byte0;
        [FieldOffset(1)]
        public byte Byte1;
        [FieldOffset(2)]
        public byte Byte2;
        [FieldOffset(3)]
        public byte Byte3;
    }
}
