using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GUIDeviceLibrary.TopologyPanel;
using GUILibraryInterfaces.Common.Services;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace Nano3TopologyExample
{
    /// <summary>
    /// A short host that does the drive configuration host's part: it fills the parameter model
    /// with invented sample drives, hands the kernel and the edition mode to the panel, shows it
    /// and builds and destroys its layout.
    /// </summary>
    public static class SampleHost
    {
        #region Constant definition
        public const string DOMAIN_ID = "ATV12";
        public const string PARAMETER_MODEL_PATH = DOMAIN_ID + "#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel";
        private const string EXTRA_DATA_PATH = DOMAIN_ID + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        public const string IDENTIFICATION_PATH = "MDL#Topology|CFG#Drive_Temp|PRM#Drive_Identification|ATB#";
        private const string SUPPORTED_VALUES = "|PPT#SupportedValues";
        private const string USER_LEVEL_PATH = "MDL#Environment|CFG#ProjectInformation|PRM#UserInformation|ATB#UserLevel";

        /// <summary> The ratings' attributes, in the order of the values in RATINGS. </summary>
        private static readonly string[] RATING_NAMES = { "Drive_Supply Voltage", "Drive_Nominal Power", "Drive_Nominal Current", "Drive_Max Transient Current" };

        /// <summary> Invented sample drives: supply voltage, nominal power, nominal current, max transient current. </summary>
        private static readonly Dictionary<string, string[]> RATINGS = new Dictionary<string, string[]>
        {
            { "DRV-A018", new[] { "230", "0.18", "1.4", "2.1" } },
            { "DRV-A037", new[] { "230", "0.37", "2.4", "3.6" } },
            { "DRV-B075", new[] { "400", "0.75", "2.2", "3.3" } },
        };
        #endregion

        #region Public method(s)
        /// <summary>
        /// Creates the kernel with the device's parameter model and the extra data; a null user
        /// level leaves the user level out.
        /// </summary>
        public static Kernel CreateKernel(string userLevel)
        {
            Kernel kernel = new Kernel(DOMAIN_ID);
            ParametersManagerBrick model = new ParametersManagerBrick();
            model.AddAttribute(IDENTIFICATION_PATH + "Drive_Reference" + SUPPORTED_VALUES, new[] { "DRV-A018", "empty", "DRV-A037", "DRV-A018", "DRV-B075" });
            model.AddAttribute(IDENTIFICATION_PATH + "Drive_Firmware Version" + SUPPORTED_VALUES, new[] { "1.1", "1.2", "2.0" });
            model.AddAttribute(IDENTIFICATION_PATH + "Drive_Firmware Version", "1.2");
            IAttribute reference = model.AddAttribute(IDENTIFICATION_PATH + "Drive_Reference", "DRV-A037");
            IAttribute[] ratings = RATING_NAMES.Select(name => model.AddAttribute(IDENTIFICATION_PATH + name, null)).ToArray();
            // As the device description does, each reference brings its own ratings.
            EventHandler setRatings = delegate
            {
                for (int i = 0; i < ratings.Length; i++)
                {
                    ratings[i].Value = RATINGS[reference.AsString()][i];
                }
            };
            setRatings(reference, EventArgs.Empty);
            reference.ValueChanged += setRatings;
            kernel.ElementsProvider.AddElement(PARAMETER_MODEL_PATH, model);

            ParametersManagerBrick extraData = new ParametersManagerBrick();
            if (userLevel != null)
            {
                extraData.AddAttribute(USER_LEVEL_PATH, userLevel);
            }
            kernel.ElementsProvider.AddElement(EXTRA_DATA_PATH, extraData);
            return kernel;
        }

        /// <summary>
        /// Creates the panel, hands it the kernel and the mode, and puts it in a window that builds
        /// the layout on load and destroys it on close.
        /// </summary>
        public static Form CreateWindow(Kernel kernel, TopologyEditionMode mode)
        {
            Nano3TopologyPanel.Nano3TopologyPanel panel = new Nano3TopologyPanel.Nano3TopologyPanel();
            panel.Kernel = kernel;
            panel.EditionMode = mode;
            Form window = new Form();
            window.Text = "Topology";
            window.ClientSize = panel.Size;
            window.Controls.Add(panel);
            window.Load += delegate { panel.BuildLayout(null); };
            window.FormClosed += delegate { panel.DestroyLayout(); };
            return window;
        }
        #endregion

        #region Private method(s)
        /// <summary>
        /// Starts the host. Each argument is an edition mode (Display, the default, or Edition)
        /// or else the user level (none by default).
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            string userLevel = null;
            TopologyEditionMode mode = TopologyEditionMode.Display;
            foreach (string arg in args)
            {
                TopologyEditionMode parsedMode;
                if (Enum.TryParse(arg, out parsedMode))
                {
                    mode = parsedMode;
                }
                else
                {
                    userLevel = arg;
                }
            }
            Form window = CreateWindow(CreateKernel(userLevel), mode);
            ((Nano3TopologyPanel.Nano3TopologyPanel)window.Controls[0]).TopologyDataChanged += delegate (bool isModified)
            {
                Console.WriteLine("TopologyDataChanged: " + isModified);
            };
            Application.Run(window);
        }
        #endregion
    }
}
