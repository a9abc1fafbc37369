// Stand-in for the Lordalia server's SdhUser data class.

namespace SdlBase.LordaliaWCF
{
    public class SdhUser
    {
        public string Lastname { get; set; }
    }
}
