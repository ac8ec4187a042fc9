namespace NetModel.Resource
{
    /// <summary>
    /// The model package protection. A protected package starts with the header "RSA". This
    /// project has no decoder for it: DecodeBytes leaves the bytes as they are and refuses.
    /// </summary>
    public static class ByteHelper
    {
        private static readonly byte[] s_Header = { (byte)'R', (byte)'S', (byte)'A' };

        public static bool DefineIsRSA(ref byte[] bytes)
        {
            if (bytes == null || bytes.Length < s_Header.Length)
            {
                return false;
            }
            for (int i = 0; i < s_Header.Length; i++)
            {
                if (bytes[i] != s_Header[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool DecodeBytes(ref byte[] bytes)
        {
            return false;
        }
    }
}
