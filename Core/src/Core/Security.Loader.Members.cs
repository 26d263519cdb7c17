// Stands in for the hidden-string loader's members that the code calls: they decode nothing.
using System;

namespace Resources
{
    internal sealed partial class ResourceLoader
    {
        internal static string cd(int i)
        {
            throw new NotSupportedException(Crypto.Decompressor.NotDecoded);
        }
    }

    internal sealed partial class AesCipher
    {
        private void cg()
        {
            ((IDisposable)this.cipherInstance).Dispose();
        }
    }
}

namespace Crypto
{
    internal sealed partial class DesCipher
    {
        private void cj()
        {
            ((IDisposable)this.cipherInstance).Dispose();
        }
    }

    internal sealed partial class Decompressor
    {
        internal const string NotDecoded = "The hidden strings are not decoded.";

        internal static byte[] ck(byte[] array)
        {
            throw new NotSupportedException(NotDecoded);
        }

        internal sealed partial class InputBuffer
        {
            public void fh(byte[] array, int offset, int count)
            {
                throw new NotSupportedException(NotDecoded);
            }
        }

        internal sealed partial class HuffmanTree
        {
            private void ds(byte[] codeLengths)
            {
                throw new NotSupportedException(NotDecoded);
            }
        }
    }
}
