/*
 * ToolkixResult picks the KixModel.ToString format, where SKIX drops the suffix; KixStatus records
 * the build result, with Unknown as the default.
 */
namespace QuaraNo.Common.Toolkix
{
    public enum ToolkixResult
    {
        KIX,
        SKIX
    }

    public enum KixStatus
    {
        Unknown,
        OK,
        InvalidZipcode
    }
}
