// Stand-in for the Office interop assembly and for Excel itself, which can't be had here.
// Its _Application is the type that the page's embedded copy (Microsoft.Office.Interop.Excel.cs) matches.
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("Excel")]
[assembly: Guid("00020813-0000-0000-C000-000000000046")]

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046")]
    public interface _Application
    {
        bool Visible { get; set; }
    }

    // Excel's window is a host program: showing only sets Visible.
    public class ExcelApplication : _Application
    {
        public bool Visible { get; set; }
    }
}
