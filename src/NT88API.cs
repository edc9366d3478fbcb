using System.Runtime.InteropServices;
using System.Text;

namespace NT88Test
{
    /// <summary>
    /// Calls of the key's native library; each returns the key's code, 0 on success.
    /// </summary>
    public class NT88API
    {
        const string Library = "NT88.dll";

        /// <summary>
        /// Finds the key whose identify code is szIdentify.
        /// </summary>
        [DllImport(Library, CharSet = CharSet.Ansi)]
        public static extern int NTFindFirst(string szIdentify);

        /// <summary>
        /// Writes the found key's hardware serial into cHardwareID.
        /// </summary>
        [DllImport(Library, CharSet = CharSet.Ansi)]
        public static extern int NTGetHardwareID(StringBuilder cHardwareID);

        /// <summary>
        /// Logs in to the found key with its password.
        /// </summary>
        [DllImport(Library, CharSet = CharSet.Ansi)]
        public static extern int NTLogin(string szKeyPassword);

        /// <summary>
        /// Reads length bytes of the key's data area from offset into data.
        /// </summary>
        [DllImport(Library)]
        public static extern int NTRead(int offset, int length, byte[] data);

        /// <summary>
        /// Writes length bytes of data into the key's data area at offset.
        /// </summary>
        [DllImport(Library)]
        public static extern int NTWrite(int offset, int length, byte[] data);

        /// <summary>
        /// Encrypts length bytes of data in place with 3DES-CBC under the key's own key and iv.
        /// </summary>
        [DllImport(Library)]
        public static extern int NT3DESCBCEncrypt(byte[] iv, byte[] data, int length);

        /// <summary>
        /// Decrypts length bytes of data in place with 3DES-CBC under the key's own key and iv.
        /// </summary>
        [DllImport(Library)]
        public static extern int NT3DESCBCDecrypt(byte[] iv, byte[] data, int length);

        /// <summary>
        /// Checks a licence number against the key.
        /// </summary>
        [DllImport(Library)]
        public static extern int NTCheckLicense(int license);

        /// <summary>
        /// Ends the login.
        /// </summary>
        [DllImport(Library)]
        public static extern int NTLogout();
    }
}
