using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace SELDELOR.Encryption
{
    /// <summary>
    /// Blowfish in CBC mode without padding, done in place. Every call starts again from the iv, so
    /// the same data always gives the same result. The cipher itself is BouncyCastle's.
    /// </summary>
    public class Blowfish
    {
        private ParametersWithIV mParameters;

        public Blowfish(byte[] key, byte[] iv)
        {
            mParameters = new ParametersWithIV(new KeyParameter(key), iv);
        }

        /// <summary>
        /// Enciphers the first length bytes of data; length must be a multiple of 8.
        /// </summary>
        public void Encipher(byte[] data, int length)
        {
            process(true, data, length);
        }

        public void Decipher(byte[] data, int length)
        {
            process(false, data, length);
        }

        private void process(bool encipher, byte[] data, int length)
        {
            CbcBlockCipher cipher = new CbcBlockCipher(new BlowfishEngine());
            cipher.Init(encipher, mParameters);
            for (int i = 0; i + 8 <= length; i += 8)
            {
                cipher.ProcessBlock(data, i, data, i);
            }
        }
    }
}
