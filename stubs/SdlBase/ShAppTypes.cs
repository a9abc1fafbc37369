// Stand-in for SdlBase's list of Lordalia programs.
namespace SdlBase.LordaliaWCF.Enums
{
    public enum ShAppTypes { CutKeyCard }
}
