/*
 * Drives the topology panel through the sample host. Each test builds a kernel with
 * SampleHost.CreateKernel and opens the window with CreateWindow, whose Load handler builds the
 * layout. Every TopologyDataChanged flag is recorded in a list, then controls are found by name
 * and model attributes are read or written through ElementPath. xUnit creates a new instance for
 * each test, so the kernel, window and change list start fresh, and Dispose releases the window
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GUIDeviceLibrary.TopologyPanel;
using GUILibraryInterfaces.Common.Services;
using Nano3TopologyExample;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using Xunit;

namespace Nano3TopologyPanel.Tests
{
    /// <summary>
    /// Opens the panel as the example host does, and checks what it does for the host.
    /// </summary>
    public class Nano3TopologyPanelTests : IDisposable
    {
        /// <summary>
        /// Set by Open; Model resolves attributes through it, so Model only works after Open.
        /// </summary>
        private Kernel kernel;
        private Form window;
        /// <summary>
        /// The panel's event is wired straight to this list's Add, so flags are kept in the order
        /// they were raised.
        /// </summary>
        private readonly List<bool> topologyDataChanges = new List<bool>();

        public void Dispose()
        {
            // Every test calls Open first, so the window is set here; disposing a window that a
            // test already closed is also covered.
            window.Dispose();
        }

        /// <summary>
        /// The change handler is attached before Show, so flags raised while the Load handler
        /// builds the layout are recorded too.
        /// </summary>
        private void Open(string userLevel, TopologyEditionMode mode)
        {
            kernel = SampleHost.CreateKernel(userLevel);
            window = SampleHost.CreateWindow(kernel, mode);
            ((Nano3TopologyPanel)window.Controls[0]).TopologyDataChanged += topologyDataChanges.Add;
            // Show raises Load, which calls BuildLayout(null), so the panel's controls and links
            // exist once Open returns.
            window.Show();
        }

        private T Find<T>(string name) where T : Control
        {
            // The search includes nested controls, and Single throws when a name matches no
            // control or several, so a renamed or duplicated control fails the test.
            return (T)window.Controls.Find(name, true).Single();
        }

        private IAttribute Model(string attributeName)
        {
            // GetAttribute splits at the first '|', which falls just after the parameter model
            // path; for "Drive_Reference" the brick key is PARAMETER_MODEL_PATH and the element is
            // "MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Reference".
            return ElementPath.GetAttribute(SampleHost.PARAMETER_MODEL_PATH + "|" + SampleHost.IDENTIFICATION_PATH + attributeName, kernel);
        }

        private string[] Labels()
        {
            // Same order as RATING_NAMES and each RATINGS entry: voltage, nominal power, nominal
            // current, max transient current.
            return new[] { "labelVoltageValue", "labelNominalPowerValue", "labelNominalCurrentValue", "labelMaxTransientCurrentValue" }
                .Select(name => Find<Label>(name).Text).ToArray();
        }

        [Fact]
        public void OpenPanel_LaysOutResxCaptionsAboveHostButtons()
        {
            Open(null, TopologyEditionMode.Display);

            Assert.Equal("Topology", Find<GroupBox>("groupBoxTopology").Text);
            Assert.Equal("Additional data", Find<GroupBox>("groupBoxAdditionnalData").Text);
            Assert.Equal("Drive reference", Find<Label>("labelReference").Text);
            Assert.Equal("Max transient current", Find<Label>("labelMaxTransientCurrent").Text);
            Assert.Equal(new[] { "OK", "Cancel", "Help" }, new[] { "psButtonOK", "psButtonCancel", "psButtonHelp" }.Select(name => Find<Button>(name).Text));
            Assert.True(Find<GroupBox>("groupBoxAdditionnalData").Bottom <= Find<Panel>("panelTopologyActions").Top);
            Assert.NotEmpty(Find<ComboBox>("comboReference").Items);
        }

        [Fact]
        public void ComboLists_LeaveOutEmptyItemAndRepeats()
        {
            Open(null, TopologyEditionMode.Display);

            // The model lists DRV-A018, "empty", DRV-A037, DRV-A018, DRV-B075; the combo should
            // keep first occurrences in order and drop "empty" and the repeat.
            Assert.Equal(new[] { "DRV-A018", "DRV-A037", "DRV-B075" }, Find<ComboBox>("comboReference").Items.Cast<string>());
            Assert.Equal(new[] { "1.1", "1.2", "2.0" }, Find<ComboBox>("comboFirmwareVersion").Items.Cast<string>());
        }

        [Fact]
        public void DisplayMode_FallsBackToFirstReferenceAndLastFirmware_AndWritesThemToModel()
        {
            Open(null, TopologyEditionMode.Display);

            // The model holds DRV-A037 and 1.2, yet Display mode is expected to pick the first
            // reference and last firmware, then write both back.
            Assert.Equal("DRV-A018", Find<ComboBox>("comboReference").SelectedItem);
            Assert.Equal("2.0", Find<ComboBox>("comboFirmwareVersion").SelectedItem);
            Assert.Equal("DRV-A018", Model("Drive_Reference").AsString());
            Assert.Equal("2.0", Model("Drive_Firmware Version").AsString());
        }

        [Fact]
        public void OtherMode_CombosShowAndFollowModelSelection()
        {
            Open(null, TopologyEditionMode.Edition);

            Assert.Equal("DRV-A037", Find<ComboBox>("comboReference").SelectedItem);
            Assert.Equal("1.2", Find<ComboBox>("comboFirmwareVersion").SelectedItem);
            Model("Drive_Reference").Value = "DRV-B075";
            Assert.Equal("DRV-B075", Find<ComboBox>("comboReference").SelectedItem);
        }

        [Fact]
        public void Ratings_ShowUnits_AndFollowModelChanges()
        {
            Open(null, TopologyEditionMode.Display);

            // DRV-A018's ratings 230, 0.18, 1.4, 2.1 with units V, kW, A, A; setting the reference
            // makes the host's handler rewrite all four rating attributes.
            Assert.Equal(new[] { "230 V", "0.18 kW", "1.4 A", "2.1 A" }, Labels());
            Model("Drive_Reference").Value = "DRV-B075";
            Assert.Equal(new[] { "400 V", "0.75 kW", "2.2 A", "3.3 A" }, Labels());
        }

        [Fact]
        public void UserChoice_InDisplayMode_WritesModelAndReportsModified()
        {
            Open(null, TopologyEditionMode.Display);
            // Drops the flags raised while opening, leaving only those from the choice below.
            topologyDataChanges.Clear();

            Find<ComboBox>("comboReference").SelectedItem = "DRV-B075";

            Assert.Equal("DRV-B075", Model("Drive_Reference").AsString());
            Assert.Equal(new[] { true }, topologyDataChanges);
            Assert.True(Find<ComboBox>("comboFirmwareVersion").Enabled);
        }

        [Fact]
        public void UserChoice_InOtherMode_WritesModelReportsUnmodifiedAndDisablesFirmware()
        {
            Open(null, TopologyEditionMode.Edition);
            topologyDataChanges.Clear();

            Find<ComboBox>("comboFirmwareVersion").SelectedItem = "2.0";

            Assert.Equal("2.0", Model("Drive_Firmware Version").AsString());
            Assert.Equal(new[] { false }, topologyDataChanges);
            Assert.False(Find<ComboBox>("comboFirmwareVersion").Enabled);
        }

        [Fact]
        public void ObserverUser_CannotEditTopologyOrConfirm_ButSeesAllValues()
        {
            Open("observer", TopologyEditionMode.Display);

            Assert.False(Find<GroupBox>("groupBoxTopology").Enabled);
            Assert.False(Find<Button>("psButtonOK").Enabled);
            Assert.Equal(new[] { "230 V", "0.18 kW", "1.4 A", "2.1 A" }, Labels());
            Assert.Equal(3, Find<ComboBox>("comboReference").Items.Count);
        }

        [Theory]
        [InlineData("Observer")]
        [InlineData(null)]
        public void OtherOrNoUserLevel_CanEdit(string userLevel)
        {
            // Together with the observer test, only the exact lowercase "observer" is expected to
            // restrict editing.
            Open(userLevel, TopologyEditionMode.Display);

            Assert.True(Find<GroupBox>("groupBoxTopology").Enabled);
            Assert.True(Find<Button>("psButtonOK").Enabled);
        }

        [Fact]
        public void ClosedPanel_NoLongerHearsModelNorWritesChoices()
        {
            Open(null, TopologyEditionMode.Display);
            ComboBox comboReference = Find<ComboBox>("comboReference");
            Label labelVoltageValue = Find<Label>("labelVoltageValue");
            // FormClosed calls DestroyLayout, after which neither model changes nor combo choices
            // should cross between panel and model.
            window.Close();
            topologyDataChanges.Clear();

            Model("Drive_Reference").Value = "DRV-B075";
            Assert.Equal("DRV-A018", comboReference.SelectedItem);
            Assert.Equal("230 V", labelVoltageValue.Text);

            comboReference.SelectedItem = "DRV-A037";
            // Still the value written at the model step above, not the combo's DRV-A037.
            Assert.Equal("DRV-B075", Model("Drive_Reference").AsString());
            Assert.Empty(topologyDataChanges);
        }
    }
}
