/*
 * Declares a public class with no members, so it holds no state or behaviour.
 */
namespace WPFExcelReport
{
    public class WGSummary
    {
    }
}
