using System.Security.Cryptography;

namespace RalmeRel.Business
{
    /// <summary>
    /// MD5 hashing, handed on to the framework's MD5.
    /// </summary>
    public class MD5Managed
    {
        public byte[] ComputeHash(byte[] buffer)
        {
            using (var md5 = MD5.Create())
            {
                return md5.ComputeHash(buffer);
            }
        }
    }
}
