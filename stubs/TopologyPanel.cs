// Stand-in for the host framework's topology panel base and its linker: not the real framework.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUILibrary.Controls.WindowsForms;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.Common.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

namespace GUIDeviceLibrary.TopologyPanel
{
    public enum TopologyEditionMode
    {
        Display,
        Edition
    }

    public delegate void TopologyDataChangedDelegate(bool isModified);

    /// <summary>
    /// Base of the topology panels: the host hands it the kernel and the edition mode, and it
    /// holds the OK, Cancel and Help buttons.
    /// </summary>
    public abstract class TopologyPanel : UserControl
    {
        protected Kernel kernel;
        protected TopologyEditionMode currentTopologyMode;
        protected Panel panelTopologyActions = new Panel();
        protected PSButton psButtonOK = new PSButton();
        protected PSButton psButtonCancel = new PSButton();
        protected PSButton psButtonHelp = new PSButton();

        protected TopologyPanel()
        {
            Linker = new Linker(this);
            panelTopologyActions.Name = "panelTopologyActions";
            psButtonOK.Name = "psButtonOK";
            psButtonCancel.Name = "psButtonCancel";
            psButtonHelp.Name = "psButtonHelp";
            panelTopologyActions.Controls.AddRange(new Control[] { psButtonOK, psButtonCancel, psButtonHelp });
            Controls.Add(panelTopologyActions);
        }

        public Kernel Kernel
        {
            get { return kernel; }
            set { kernel = value; }
        }

        public TopologyEditionMode EditionMode
        {
            get { return currentTopologyMode; }
            set { currentTopologyMode = value; }
        }

        public Linker Linker { get; private set; }

        public PropertyLink PSBackColor { get; } = new PropertyLink();
        public PropertyLink PSVisible { get; } = new PropertyLink();
        public PropertyLink PSWidgetIdentifer { get; } = new PropertyLink();

        public abstract event TopologyDataChangedDelegate TopologyDataChanged;

        public virtual void BuildLayout(string context)
        {
        }

        public virtual void DestroyLayout()
        {
        }

        /// <summary> Called by the linker with the current value of a linked model element. </summary>
        public virtual void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
        }
    }

    /// <summary>
    /// Links identifiers to model attributes: the panel hears the current value at once and on
    /// each later change, and can write through a link.
    /// </summary>
    public class Linker
    {
        private readonly TopologyPanel panel;
        private readonly Dictionary<object, KeyValuePair<IAttribute, EventHandler>> links = new Dictionary<object, KeyValuePair<IAttribute, EventHandler>>();

        public Linker(TopologyPanel panel)
        {
            this.panel = panel;
        }

        public void RegisterLink(object objectId, string path)
        {
            IAttribute attribute = ElementPath.GetAttribute(path, panel.Kernel);
            EventHandler handler = delegate { panel.NotificationLinkedDataHasChanged(objectId, attribute.Value); };
            links[objectId] = new KeyValuePair<IAttribute, EventHandler>(attribute, handler);
            attribute.ValueChanged += handler;
            handler(attribute, EventArgs.Empty);
        }

        public void UnRegisterLink(object objectId)
        {
            KeyValuePair<IAttribute, EventHandler> link;
            if (links.TryGetValue(objectId, out link))
            {
                link.Key.ValueChanged -= link.Value;
                links.Remove(objectId);
            }
        }

        public void ChangeModelData<T>(object objectId, T value)
        {
            links[objectId].Key.Value = value;
        }
    }
}
