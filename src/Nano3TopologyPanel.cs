/*
 * A WinForms topology panel that lets the user choose a drive reference and a firmware version
 * from lists kept in a parameter model. It also shows the supply voltage, nominal power, nominal
 * current and maximum transient current read from that model. BuildLayout resolves the extra-data
 * brick and the OK-button state attribute, then registers links between controls and model paths
 * through Linker; DestroyLayout unregisters the same links. Model values come in through
 * NotificationLinkedDataHasChanged, which fills combo lists, sets selections and formats label
 * text with units. A combo selection change is written back to the model and raises
 * TopologyDataChanged, and observer-level users get a disabled topology group and OK button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GUILibrary.Controls.WindowsForms;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.Common.Services;
using ParametersManager.Valorizations.Attributes;
using GUIDeviceLibrary.TopologyPanel;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
namespace Nano3TopologyPanel
{
    public class Nano3TopologyPanel : TopologyPanel
    {
        #region Structures
        /// <summary>
        /// Pairs a control with one of its property names, so a single combo box can carry two
        /// separate links, one for its item list and one for its selected item. Default struct
        /// equality compares both fields, so a freshly built Identifier with the same control and
        /// name equals the one used when the link was registered; the code depends on this when it
        /// unregisters links or writes data back.
        /// </summary>
        private struct Identifier
        {
            private Control control;
            private string propertyName;
            public Identifier(Control control, string propertyName)
            {
                this.control = control;
                this.propertyName = propertyName;
            }
            public Control Control { get { return control; } }
            public string PropertyName { get { return propertyName; } }
        }
        #endregion

        #region Constant definition
        /// <summary> ComboBox invariant / Empty item definition. </summary>
        private const string INVARIANT_EMPTY_ITEM = "empty";
        // topologyPath
        /// <summary> Path of the node where the topologies are described. </summary>
        private const string TOPOLOGY_PROVIDER_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|";
        /// <summary>
        /// The other drive-identification paths below all start with this prefix.
        /// </summary>
        private const string PATH_TMP_DRIVE_IDENTIFICATION = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|";
        // itemsPath
        /// <summary> Node which provides the reference using by the topology. </summary>
        private const string REFERENCE_ITEMS_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference|PPT#SupportedValues";
        /// <summary> Node wich stores the selected item of the topologies. </summary>
        private const string REFERENCE_SELECTED_ITEM_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference";
        /// <summary>
        /// Each pair follows one pattern: the items path ends in the SupportedValues property and
        /// feeds a combo list, while the selected-item path is the attribute itself and holds the
        /// current value.
        /// </summary>
        private const string FIRMWARE_VERSION_ITEMS_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Firmware Version|PPT#SupportedValues";
        private const string FIRMWARE_VERSION_SELECTED_ITEM_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Firmware Version";
        private const string SUPPLY_ITEMS_VOLTAGE_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Supply Voltage|PPT#SupportedValues";
        private const string SUPPLY_SELECTED_ITEM_VOLTAGE_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Supply Voltage";
        private const string NOMINAL_ITEMS_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Nominal Power|PPT#SupportedValues";
        private const string NOMINAL_SELECTED_ITEM_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Nominal Power";
        private const string NOMINAL_CURRENT_ITEMS_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Nominal Current|PPT#SupportedValues";
        private const string NOMINAL_CURRENT_SELECTED_ITEM_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Nominal Current";
        private const string MAX_TRANSIENT_CURRENT_ITEMS_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Max Transient Current|PPT#SupportedValues";
        private const string MAX_TRANSIENT_CURRENT_SELECTED_ITEM_PATH = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel|MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Max Transient Current";

        /// <summary>
        /// Property names stored in Identifier; NotificationLinkedDataHasChanged compares against
        /// them to decide whether incoming data is a list or a selection.
        /// </summary>
        private const string IDENTIFIER_COMBO_ITEMS = "Items";
        private const string IDENTIFIER_COMBO_SELECTED_ITEM = "SelectedItem";
        private const string IDENTIFIER_TEXTBOX_TEXT = "Text";
        #endregion

        #region Variable declaration
        // Observer User Level
        private const string observerUserLevel = "observer";
        /// <summary>
        /// Appended after kernel.DomainId and _ExtraDataPath in IsUserObserver to form the full
        /// path of the user level attribute.
        /// </summary>
        private const string USER_LEVEL_ATT_PATH = "|MDL#Environment|CFG#ProjectInformation|PRM#UserInformation|ATB#UserLevel";
        /// <summary>
        /// Prefixed with kernel.DomainId to locate the extra-data parameter brick used in both
        /// BuildLayout and IsUserObserver.
        /// </summary>
        private const string _ExtraDataPath = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        private const string cFunctionManagerBrickPath = "ATV12#FunctionModule#FunctionModule.DD.UserFunctions";

        private System.ComponentModel.IContainer components;
        private PSComboBoxAdv comboReference;
        private PSLabel labelReference;
        private PSGroupBox groupBoxTopology;
        private PSLabel labelNominalCurrentValue;
        private PSComboBoxAdv comboFirmwareVersion;
        private PSLabel labelNominalCurrent;
        private PSLabel labelFirmwareVersion;
        private PSLabel labelNominalPower;
        private PSLabel labelVoltage;
        private PSLabel labelMaxTransientCurrentValue;
        private PSLabel labelMaxTransientCurrent;
        private PSGroupBox groupBoxAdditionnalData;
        private PSLabel labelVoltageValue;
        private PSLabel labelNominalPowerValue;

        private object currentReferenceValue;
        /// <summary>
        /// Resolved in BuildLayout from envPm using topologyBtnOkStatePath.
        /// </summary>
        private IAttribute topologyBtnState;
        /// <summary>
        /// Extra-data parameters brick, set in BuildLayout before any link is registered.
        /// </summary>
        private ParametersManagerBrick envPm;
        #endregion

        #region Protected method(s)
        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: the reference and firmware combos plus the voltage and power labels go
        /// into groupBoxTopology, and the two current labels go into groupBoxAdditionnalData. All
        /// PS binding attributes are left blank because data binding is set up at runtime by
        /// LinkNanoTopologyInterface.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Nano3TopologyPanel));
            this.labelReference = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.groupBoxTopology = new GUILibrary.Controls.WindowsForms.PSGroupBox();
            this.labelVoltageValue = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.labelNominalPowerValue = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.comboFirmwareVersion = new GUILibrary.Controls.WindowsForms.PSComboBoxAdv();
            this.labelFirmwareVersion = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.comboReference = new GUILibrary.Controls.WindowsForms.PSComboBoxAdv();
            this.labelNominalPower = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.labelVoltage = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.labelMaxTransientCurrentValue = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.labelNominalCurrentValue = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.labelMaxTransientCurrent = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.labelNominalCurrent = new GUILibrary.Controls.WindowsForms.PSLabel();
            this.groupBoxAdditionnalData = new GUILibrary.Controls.WindowsForms.PSGroupBox();
            this.panelTopologyActions.SuspendLayout();
            this.groupBoxTopology.SuspendLayout();
            this.groupBoxAdditionnalData.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopologyActions
            // 
            resources.ApplyResources(this.panelTopologyActions, "panelTopologyActions");
            // 
            // psButtonHelp
            // 
            this.psButtonHelp.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.None;
            this.psButtonHelp.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonHelp, "psButtonHelp");
            this.psButtonHelp.PSBitmap.AttributeName = "";
            this.psButtonHelp.PSBitmap.AttributeType = "";
            this.psButtonHelp.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonHelp.PSEnabled.AttributeName = "";
            this.psButtonHelp.PSEnabled.AttributeType = "";
            this.psButtonHelp.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonHelp.PSLabel.AttributeName = "";
            this.psButtonHelp.PSLabel.AttributeType = "";
            this.psButtonHelp.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonHelp.PSToolTip.AttributeName = "";
            this.psButtonHelp.PSToolTip.AttributeType = "";
            this.psButtonHelp.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonHelp.PSVisible.AttributeName = "";
            this.psButtonHelp.PSVisible.AttributeType = "";
            this.psButtonHelp.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // psButtonCancel
            // 
            this.psButtonCancel.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.None;
            this.psButtonCancel.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonCancel, "psButtonCancel");
            this.psButtonCancel.PSBitmap.AttributeName = "";
            this.psButtonCancel.PSBitmap.AttributeType = "";
            this.psButtonCancel.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonCancel.PSEnabled.AttributeName = "";
            this.psButtonCancel.PSEnabled.AttributeType = "";
            this.psButtonCancel.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonCancel.PSLabel.AttributeName = "";
            this.psButtonCancel.PSLabel.AttributeType = "";
            this.psButtonCancel.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonCancel.PSToolTip.AttributeName = "";
            this.psButtonCancel.PSToolTip.AttributeType = "";
            this.psButtonCancel.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonCancel.PSVisible.AttributeName = "";
            this.psButtonCancel.PSVisible.AttributeType = "";
            this.psButtonCancel.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // psButtonOK
            // 
            this.psButtonOK.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.None;
            this.psButtonOK.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonOK, "psButtonOK");
            this.psButtonOK.PSBitmap.AttributeName = "";
            this.psButtonOK.PSBitmap.AttributeType = "";
            this.psButtonOK.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonOK.PSEnabled.AttributeName = "";
            this.psButtonOK.PSEnabled.AttributeType = "";
            this.psButtonOK.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonOK.PSLabel.AttributeName = "";
            this.psButtonOK.PSLabel.AttributeType = "";
            this.psButtonOK.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonOK.PSToolTip.AttributeName = "";
            this.psButtonOK.PSToolTip.AttributeType = "";
            this.psButtonOK.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.psButtonOK.PSVisible.AttributeName = "";
            this.psButtonOK.PSVisible.AttributeType = "";
            this.psButtonOK.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelReference
            // 
            this.labelReference.BackColor = System.Drawing.Color.LightSkyBlue;
            resources.ApplyResources(this.labelReference, "labelReference");
            this.labelReference.Name = "labelReference";
            this.labelReference.PropertyObjectType = null;
            this.labelReference.PSText.AttributeName = "";
            this.labelReference.PSText.AttributeType = "";
            this.labelReference.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // groupBoxTopology
            // 
            this.groupBoxTopology.Controls.Add(this.labelVoltageValue);
            this.groupBoxTopology.Controls.Add(this.labelNominalPowerValue);
            this.groupBoxTopology.Controls.Add(this.comboFirmwareVersion);
            this.groupBoxTopology.Controls.Add(this.labelFirmwareVersion);
            this.groupBoxTopology.Controls.Add(this.comboReference);
            this.groupBoxTopology.Controls.Add(this.labelReference);
            this.groupBoxTopology.Controls.Add(this.labelNominalPower);
            this.groupBoxTopology.Controls.Add(this.labelVoltage);
            resources.ApplyResources(this.groupBoxTopology, "groupBoxTopology");
            this.groupBoxTopology.Name = "groupBoxTopology";
            this.groupBoxTopology.TabStop = false;
            // 
            // labelVoltageValue
            // 
            resources.ApplyResources(this.labelVoltageValue, "labelVoltageValue");
            this.labelVoltageValue.Name = "labelVoltageValue";
            this.labelVoltageValue.PropertyObjectType = null;
            this.labelVoltageValue.PSText.AttributeName = "";
            this.labelVoltageValue.PSText.AttributeType = "";
            this.labelVoltageValue.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelNominalPowerValue
            // 
            resources.ApplyResources(this.labelNominalPowerValue, "labelNominalPowerValue");
            this.labelNominalPowerValue.Name = "labelNominalPowerValue";
            this.labelNominalPowerValue.PropertyObjectType = null;
            this.labelNominalPowerValue.PSText.AttributeName = "";
            this.labelNominalPowerValue.PSText.AttributeType = "";
            this.labelNominalPowerValue.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // comboFirmwareVersion
            // 
            this.comboFirmwareVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboFirmwareVersion, "comboFirmwareVersion");
            this.comboFirmwareVersion.Name = "comboFirmwareVersion";
            this.comboFirmwareVersion.PropertyObjectType = null;
            this.comboFirmwareVersion.PSItems.AttributeName = "";
            this.comboFirmwareVersion.PSItems.AttributeType = "";
            this.comboFirmwareVersion.PSItems.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.comboFirmwareVersion.PSSelectedItem.AttributeName = "";
            this.comboFirmwareVersion.PSSelectedItem.AttributeType = "";
            this.comboFirmwareVersion.PSSelectedItem.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelFirmwareVersion
            // 
            this.labelFirmwareVersion.BackColor = System.Drawing.Color.PaleTurquoise;
            resources.ApplyResources(this.labelFirmwareVersion, "labelFirmwareVersion");
            this.labelFirmwareVersion.Name = "labelFirmwareVersion";
            this.labelFirmwareVersion.PropertyObjectType = null;
            this.labelFirmwareVersion.PSText.AttributeName = "";
            this.labelFirmwareVersion.PSText.AttributeType = "";
            this.labelFirmwareVersion.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // comboReference
            // 
            this.comboReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboReference, "comboReference");
            this.comboReference.Name = "comboReference";
            this.comboReference.PropertyObjectType = null;
            this.comboReference.PSItems.AttributeName = "";
            this.comboReference.PSItems.AttributeType = "";
            this.comboReference.PSItems.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.comboReference.PSSelectedItem.AttributeName = "";
            this.comboReference.PSSelectedItem.AttributeType = "";
            this.comboReference.PSSelectedItem.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelNominalPower
            // 
            this.labelNominalPower.BackColor = System.Drawing.Color.PowderBlue;
            resources.ApplyResources(this.labelNominalPower, "labelNominalPower");
            this.labelNominalPower.Name = "labelNominalPower";
            this.labelNominalPower.PropertyObjectType = null;
            this.labelNominalPower.PSText.AttributeName = "";
            this.labelNominalPower.PSText.AttributeType = "";
            this.labelNominalPower.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelVoltage
            // 
            this.labelVoltage.BackColor = System.Drawing.Color.LightBlue;
            resources.ApplyResources(this.labelVoltage, "labelVoltage");
            this.labelVoltage.Name = "labelVoltage";
            this.labelVoltage.PropertyObjectType = null;
            this.labelVoltage.PSText.AttributeName = "";
            this.labelVoltage.PSText.AttributeType = "";
            this.labelVoltage.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelMaxTransientCurrentValue
            // 
            resources.ApplyResources(this.labelMaxTransientCurrentValue, "labelMaxTransientCurrentValue");
            this.labelMaxTransientCurrentValue.Name = "labelMaxTransientCurrentValue";
            this.labelMaxTransientCurrentValue.PropertyObjectType = null;
            this.labelMaxTransientCurrentValue.PSText.AttributeName = "";
            this.labelMaxTransientCurrentValue.PSText.AttributeType = "";
            this.labelMaxTransientCurrentValue.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelNominalCurrentValue
            // 
            resources.ApplyResources(this.labelNominalCurrentValue, "labelNominalCurrentValue");
            this.labelNominalCurrentValue.Name = "labelNominalCurrentValue";
            this.labelNominalCurrentValue.PropertyObjectType = null;
            this.labelNominalCurrentValue.PSText.AttributeName = "";
            this.labelNominalCurrentValue.PSText.AttributeType = "";
            this.labelNominalCurrentValue.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelMaxTransientCurrent
            // 
            this.labelMaxTransientCurrent.BackColor = System.Drawing.Color.Azure;
            resources.ApplyResources(this.labelMaxTransientCurrent, "labelMaxTransientCurrent");
            this.labelMaxTransientCurrent.Name = "labelMaxTransientCurrent";
            this.labelMaxTransientCurrent.PropertyObjectType = null;
            this.labelMaxTransientCurrent.PSText.AttributeName = "";
            this.labelMaxTransientCurrent.PSText.AttributeType = "";
            this.labelMaxTransientCurrent.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // labelNominalCurrent
            // 
            this.labelNominalCurrent.BackColor = System.Drawing.Color.LightCyan;
            resources.ApplyResources(this.labelNominalCurrent, "labelNominalCurrent");
            this.labelNominalCurrent.Name = "labelNominalCurrent";
            this.labelNominalCurrent.PropertyObjectType = null;
            this.labelNominalCurrent.PSText.AttributeName = "";
            this.labelNominalCurrent.PSText.AttributeType = "";
            this.labelNominalCurrent.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            // 
            // groupBoxAdditionnalData
            // 
            this.groupBoxAdditionnalData.Controls.Add(this.labelMaxTransientCurrent);
            this.groupBoxAdditionnalData.Controls.Add(this.labelNominalCurrent);
            this.groupBoxAdditionnalData.Controls.Add(this.labelNominalCurrentValue);
            this.groupBoxAdditionnalData.Controls.Add(this.labelMaxTransientCurrentValue);
            resources.ApplyResources(this.groupBoxAdditionnalData, "groupBoxAdditionnalData");
            this.groupBoxAdditionnalData.Name = "groupBoxAdditionnalData";
            this.groupBoxAdditionnalData.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxTopology);
            this.Controls.Add(this.groupBoxAdditionnalData);
            this.Name = "Nano3TopologyPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Controls.SetChildIndex(this.groupBoxAdditionnalData, 0);
            this.Controls.SetChildIndex(this.groupBoxTopology, 0);
            this.Controls.SetChildIndex(this.panelTopologyActions, 0);
            this.panelTopologyActions.ResumeLayout(false);
            this.groupBoxTopology.ResumeLayout(false);
            this.groupBoxAdditionnalData.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Public constructor
        public Nano3TopologyPanel()
        {
            // Only builds controls; model access waits until BuildLayout, when kernel is
            // available.
            InitializeComponent();
        }
        #endregion

        #region fields
        /// <summary> Path of the OK button state attribute. </summary>
        private readonly string topologyBtnOkStatePath = "MDL#Environment|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";

        /// <summary> Call back fro topology data changed. </summary>
        public override event TopologyDataChangedDelegate TopologyDataChanged;
        #endregion
        /// <summary>  Is this tpology can be applied. </summary>
        private bool isTopologyCanbeApplied = true;

        private bool isPartialFactoryMsgShown = false;
        #region Private method(s)

        /// <summary>
        /// Is the current user is observer defined in user preferences
        /// </summary>
        private bool IsUserObserver()
        {
            // Defaults to false, so a missing kernel or a missing attribute counts as a
            // non-observer user with full editing rights.
            bool observer = false;

            if (kernel != null)
            {
                string userLevelPathExtra = kernel.DomainId + _ExtraDataPath + USER_LEVEL_ATT_PATH;
                IAttribute userAtt = ElementPath.GetAttribute(userLevelPathExtra, kernel);// habilitation
                // String.Equals with no comparison type is ordinal and case-sensitive, so only the
                // exact value "observer" matches.
                if (userAtt != null && String.Equals(userAtt.AsString(), observerUserLevel))
                {
                    observer = true;
                }

            }
            return observer;
        }

        /// <summary>
        /// Builds the layout.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void BuildLayout(string context)
        {
            // The base layout runs first, because the later steps read kernel.
            base.BuildLayout(context);
            comboReference.Focus();
            string _persitenceExtraDataBrickPath = kernel.DomainId + _ExtraDataPath;
            envPm = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(_persitenceExtraDataBrickPath);
            // The cast requires the element at this path to implement IAttribute.
            topologyBtnState = (IAttribute)envPm.GetElement(topologyBtnOkStatePath);
            // Links are registered only after envPm and topologyBtnState are resolved.
            LinkNanoTopologyInterface(true);
            // observer user can only consult
            if (IsUserObserver())
            {
                // Disabling the group box also disables every combo and label inside it, so an
                // observer can view values but cannot change them.
                groupBoxTopology.Enabled = false;
                psButtonOK.Enabled = false;
            }
        }
        /// <summary>
        /// Destroys the layout.
        /// </summary>
        public override void DestroyLayout()
        {
            // Links are removed before the base layout is torn down, so no model notification
            // arrives for controls that are being destroyed.
            LinkNanoTopologyInterface(false);
            base.DestroyLayout();
        }

        /// <summary>
        /// Links the topology interface.
        /// </summary>
        /// <param name="linkState">if set to <c>true</c> [link state].</param>
        private void LinkNanoTopologyInterface(bool linkState)
        {
            LinksComboBox(linkState, comboReference, REFERENCE_ITEMS_PATH, REFERENCE_SELECTED_ITEM_PATH);
            LinksComboBox(linkState, comboFirmwareVersion, FIRMWARE_VERSION_ITEMS_PATH, FIRMWARE_VERSION_SELECTED_ITEM_PATH);
            // The value labels only receive model data; none of them writes back, so they need no
            // event handler.
            if (linkState == true)
            {
                Linker.RegisterLink(labelVoltageValue, SUPPLY_SELECTED_ITEM_VOLTAGE_PATH);
                Linker.RegisterLink(labelNominalPowerValue, NOMINAL_SELECTED_ITEM_PATH);
                Linker.RegisterLink(labelNominalCurrentValue, NOMINAL_CURRENT_SELECTED_ITEM_PATH);
                Linker.RegisterLink(labelMaxTransientCurrentValue, MAX_TRANSIENT_CURRENT_SELECTED_ITEM_PATH);
            }
            else
            {
                Linker.UnRegisterLink(labelNominalCurrentValue);
                Linker.UnRegisterLink(labelMaxTransientCurrentValue);
                Linker.UnRegisterLink(labelVoltageValue);
                Linker.UnRegisterLink(labelNominalPowerValue);
            }
        }

        /// <summary>
        /// Links the combo box.
        /// </summary>
        /// <param name="linkState">if set to <c>true</c> [link state].</param>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="itemsToLink">The items to link.</param>
        /// <param name="selectedItemToLink">The selected item to link.</param>
        private void LinksComboBox(bool linkState, PSComboBoxAdv comboBox, String itemsToLink, string selectedItemToLink)
        {
            // Identifiers are built on every call; value equality lets the unregister branch match
            // the ones created at registration.
            Identifier itemsIdentifier = new Identifier(comboBox, IDENTIFIER_COMBO_ITEMS);
            Identifier selectedItemIdentifier = new Identifier(comboBox, IDENTIFIER_COMBO_SELECTED_ITEM);

            if (linkState == true)
            {
                // The handler is attached before the default selection below is set, so that
                // selection also runs OnComboSelectedIndexChanged and is written to the model.
                comboBox.SelectedIndexChanged += new System.EventHandler(OnComboSelectedIndexChanged);
                Linker.RegisterLink(itemsIdentifier, itemsToLink);
                Linker.RegisterLink(selectedItemIdentifier, selectedItemToLink);

                //if edition mode in display, defines default item
                if (EditionMode == TopologyEditionMode.Display && comboBox.Items.Count > 0)
                {
                    if (comboBox == comboFirmwareVersion)//set the supported item is the higher version of firmware
                    {
                        // Picks the last item; for example, with three versions listed the index
                        // becomes 2, which is the highest version only if the model lists versions
                        // in ascending order.
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    }
                    else
                    {
                        comboBox.SelectedIndex = 0;
                    }

                }

            }
            else
            {
                // Delegate removal matches on target and method, so a new delegate instance still
                // detaches the handler added at registration.
                comboBox.SelectedIndexChanged -= new System.EventHandler(OnComboSelectedIndexChanged);
                Linker.UnRegisterLink(itemsIdentifier);
                Linker.UnRegisterLink(selectedItemIdentifier);
            }
        }


        /// <summary>
        /// Call back on combo box selected item changed.
        /// Update all bindings followed on combo box items.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnComboSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only the two combo boxes are subscribed, so the sender is always a PSComboBoxAdv.
            PSComboBoxAdv comboBox = (PSComboBoxAdv)sender;
            Identifier comboSelectedItemBinding = new Identifier(comboBox, IDENTIFIER_COMBO_SELECTED_ITEM);
            // The displayed text of the new selection is taken from the Items collection rather
            // than from SelectedItem.
            String newSelectedItem = comboBox.Items[comboBox.SelectedIndex].ToString();
            // reset is true here and false in the notification path, although CustomizeComboItem
            // currently returns the item unchanged in both directions.
            newSelectedItem = CustomizeComboItem(true, comboBox, newSelectedItem);
            // The Identifier for the SelectedItem property points to the selected-item path
            // registered in LinksComboBox, so the new value goes to that attribute.
            Linker.ChangeModelData<string>(comboSelectedItemBinding, newSelectedItem);


            // Called with null arguments because it uses neither of them.
            OnTopologySettingsModified(null, null);
        }

        /// <summary>
        /// Notifications for linkedData has Changed
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="newValue"></param>
        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            // An exact type check, so only plain PSLabel instances are handled here, not
            // subclasses.
            if (objectId.GetType() == typeof(PSLabel))
            {
                PSLabel label = objectId as PSLabel;
                if (label == labelNominalCurrentValue)
                {
                    // Appends a space and the unit resource; for example, a value of 4.2 gives
                    // "4.2 " followed by unityCurrent.
                    label.Text = newValue.ToString() + " " + global::Nano3TopologyPanel.Properties.Resources.unityCurrent;
                }
                else
                    if (label == labelMaxTransientCurrentValue)
                    {
                        label.Text = newValue.ToString() + " " + global::Nano3TopologyPanel.Properties.Resources.unityCurrent;
                    }
                    else
                        if (label == labelVoltageValue)
                        {
                            label.Text = newValue.ToString() + " " + global::Nano3TopologyPanel.Properties.Resources.unityVoltage;
                        }
                        else
                            if (label == labelNominalPowerValue)
                            {
                                label.Text = newValue.ToString() + " " + global::Nano3TopologyPanel.Properties.Resources.unityPower;
                            }
            }

            // Combo data arrives as a boxed Identifier, so the type check tells combo updates
            // apart from label updates.
            if (objectId.GetType() == typeof(Identifier))
            {
                Identifier identifier = (Identifier)objectId;
                if (identifier.Control is PSComboBoxAdv)
                {
                    PSComboBoxAdv comboBox = (PSComboBoxAdv)identifier.Control;
                    if (identifier.PropertyName == IDENTIFIER_COMBO_ITEMS)
                    {
                        // The incoming value must be an IList; it is copied so that customizing
                        // the items does not change the model's own list.
                        ArrayList itemsList = new ArrayList((IList)newValue);
                        // The list is rebuilt from scratch on every update, replacing any earlier
                        // items.
                        comboBox.Items.Clear();
                        //Remove variability on name
                        for (int i = 0; i < itemsList.Count; i++)
                        {
                            itemsList[i] = CustomizeComboItem(false, comboBox, itemsList[i].ToString());
                        }
                        // add only supported items
                        foreach (object element in itemsList)
                        {
                            // Drops the "empty" placeholder and repeated entries; for example, the
                            // input A, empty, A, B yields the items A and B.
                            if (element.ToString() != INVARIANT_EMPTY_ITEM && !comboBox.Items.Contains(element.ToString()))
                            {

                                comboBox.Items.Add(element.ToString());


                            }
                        }

                    }
                    else if (identifier.PropertyName == IDENTIFIER_COMBO_SELECTED_ITEM)
                    {
                        // The selection is passed through the same customization as the list
                        // items, so it matches the strings stored in Items.
                        comboBox.SelectedItem = CustomizeComboItem(false, comboBox, newValue.ToString());
                    }
                }

            }
        }


        /// <summary>
        /// Customize combo item.
        /// The item is returned unchanged.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="item">The item.</param>
        /// <returns>customized item</returns>
        private string CustomizeComboItem(bool reset, PSComboBoxAdv comboBox, string item)
        {
            // Returns the input unchanged whatever reset and comboBox are, which keeps the model
            // and the combo text identical.
            return item;
        }

        /// <summary>
        /// Call back on topology settings modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnTopologySettingsModified(Object sender, EventArgs e)
        {
            bool isModified = false;
            // Only Display mode counts as a modification; in any other mode the firmware combo is
            // disabled and listeners are told nothing changed.
            if (currentTopologyMode == TopologyEditionMode.Display)
            {
                isModified = true;
            }
            else
            {
                isModified = false;
                comboFirmwareVersion.Enabled = false;

            }

            // Subscribers are optional; with none attached the change is simply not reported.
            if (TopologyDataChanged != null)
            {
                TopologyDataChanged(isModified);
            }
        }
        #endregion



    }
}
