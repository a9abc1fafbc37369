// Stand-in for the Lordalia server's SdhInterfaces data class.

namespace SdlBase.LordaliaWCF
{
    public class SdhInterfaces
    {
        public int KeyCardProvider { get; set; }
        public bool AllowDuplicateKeyCards { get; set; }
        public string KeyCardHostName { get; set; }
        public int KeyCardPortNumber { get; set; }
        public string KeyCardUserType { get; set; }
        public string KeyCardUserGroup { get; set; }
    }
}
