// Stands in for the hidden-string loader's members that the code calls: they decode nothing.
using System;

namespace Resources
{
    internal sealed partial class ResourceLoader
    {
        /// <summary>
        /// Always throws NotSupportedException with the shared NotDecoded message, whatever the
        /// index. TypeRegistry.Register puts this method into every static StringDecoder field, so
        /// each call through such a field throws as well.
        /// </summary>
        internal static string GetString(int i)
        {
            throw new NotSupportedException(Crypto.Decompressor.NotDecoded);
        }
    }

    internal sealed partial class AesCipher
    {
        /// <summary>
        /// The explicit IDisposable cast reaches Dispose even when the cipher type implements it
        /// explicitly. A null cipherInstance throws NullReferenceException here.
        /// </summary>
        private void DisposeCipher()
        {
            ((IDisposable)this.cipherInstance).Dispose();
        }
    }
}

namespace Crypto
{
    internal sealed partial class DesCipher
    {
        private void DisposeCipher()
        {
            ((IDisposable)this.cipherInstance).Dispose();
        }
    }

    internal sealed partial class Decompressor
    {
        internal const string NotDecoded = "The hidden strings are not decoded.";

        /// <summary>
        /// Like SetInput and BuildTree below, this throws before it reads the array, so no input,
        /// null included, yields bytes.
        /// </summary>
        internal static byte[] Inflate(byte[] array)
        {
            throw new NotSupportedException(NotDecoded);
        }

        internal sealed partial class InputBuffer
        {
            public void SetInput(byte[] array, int offset, int count)
            {
                throw new NotSupportedException(NotDecoded);
            }
        }

        internal sealed partial class HuffmanTree
        {
            private void BuildTree(byte[] codeLengths)
            {
                throw new NotSupportedException(NotDecoded);
            }
        }
    }
}
