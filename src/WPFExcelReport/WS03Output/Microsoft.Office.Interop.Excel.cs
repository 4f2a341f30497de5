/*
 * Declares just enough of Excel's COM application interface to set whether the Excel window is
 * visible; only the Visible property is declared.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), TypeIdentifier, DefaultMember("_Default")]
    public interface _Application
    {
        /// <summary>
        /// Setting this to false keeps the Excel window hidden while a report is written into it.
        /// </summary>
        bool Visible { [DispId(0x22e), LCIDConversion(0)] get; [DispId(0x22e), LCIDConversion(0)] [param: In] set; }
    }
}
