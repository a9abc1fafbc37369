// Stand-in for the Lordalia server's SdhContact data class.

namespace SdlBase.LordaliaWCF
{
    public class SdhContact
    {
        public int ContactID { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
    }
}
