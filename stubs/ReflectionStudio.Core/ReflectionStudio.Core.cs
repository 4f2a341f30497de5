// Stand-in for the maker's ReflectionStudio.Core framework, which can't be had:
// only the members that the WS03OUTPUT page calls, each doing its plain work.
namespace ReflectionStudio.Components.UserControls
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public class DocumentBase : UserControl
    {
        public string Title { get; set; }

        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}

namespace ReflectionStudio.Core.Database
{
    using System.Data;

    public class INTEXDataSet : DataSet
    {
        public INTEXDataSet()
        {
            Tables.Add("ABPOS");
        }

        public DataTable ABPOS
        {
            get { return Tables["ABPOS"]; }
        }
    }
}

namespace ReflectionStudio.Core.Helpers
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    // Shows the wait cursor and the message (as the element's tool tip) while its using block runs.
    public class LongOperation : IDisposable
    {
        private readonly FrameworkElement element;
        private readonly Cursor oldCursor;
        private readonly object oldToolTip;

        public LongOperation(UIElement element, string message)
        {
            this.element = element as FrameworkElement;
            oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            if (this.element != null)
            {
                oldToolTip = this.element.ToolTip;
                this.element.ToolTip = message;
            }
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = oldCursor;
            if (element != null)
                element.ToolTip = oldToolTip;
        }
    }
}

namespace ReflectionStudio.Core.Events
{
    using System;
    using System.Diagnostics;

    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Trace.TraceError("{0}: {1}", ex.Message, message);
        }
    }

    public enum StatusEventType
    {
        StartProgress,
        StopProgress
    }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public void RaiseStatus(string message, StatusEventType type)
        {
            Trace.WriteLine(type + ": " + message);
        }
    }
}

namespace Labs.Filtering
{
    using System.Windows.Controls;

    public class FilteringDataGrid : DataGrid
    {
    }
}
