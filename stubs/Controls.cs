// Stand-in for the host framework's controls: not the real framework. The designer properties
// only hold the values that InitializeComponent sets; they bind nothing.
using System;
using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibraryInterfaces.Common
{
    public enum ActionType
    {
        None
    }

    /// <summary> Designer holder of a click action. </summary>
    public class EventLink
    {
        public ActionType ActionType { get; set; }
        public string SynchronousServiceId { get; set; }
    }
}

namespace GUILibraryInterfaces.Common.PropertyModel
{
    public enum OperationValue
    {
        None
    }

    /// <summary> Designer holder of a property binding. </summary>
    public class PropertyLink
    {
        public string AttributeName { get; set; }
        public string AttributeType { get; set; }
        public OperationValue Operation { get; set; }
    }
}

namespace GUILibrary.Controls.WindowsForms
{
    public class PSLabel : Label
    {
        public Type PropertyObjectType { get; set; }
        public PropertyLink PSText { get; } = new PropertyLink();
    }

    public class PSComboBoxAdv : ComboBox
    {
        public Type PropertyObjectType { get; set; }
        public PropertyLink PSItems { get; } = new PropertyLink();
        public PropertyLink PSSelectedItem { get; } = new PropertyLink();
    }

    public class PSGroupBox : GroupBox
    {
    }

    public class PSButton : Button
    {
        public EventLink EVTClick { get; } = new EventLink();
        public PropertyLink PSBitmap { get; } = new PropertyLink();
        public PropertyLink PSEnabled { get; } = new PropertyLink();
        public PropertyLink PSLabel { get; } = new PropertyLink();
        public PropertyLink PSToolTip { get; } = new PropertyLink();
        public PropertyLink PSVisible { get; } = new PropertyLink();
    }
}
