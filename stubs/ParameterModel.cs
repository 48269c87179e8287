// Stand-in for the host framework's kernel and parameter model: not the real framework. It holds
// no topology data: the host fills it.
using System;
using System.Collections.Generic;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace GUILibraryInterfaces.Common.Services
{
    /// <summary> The host's kernel: its domain id and the bricks registered under their paths. </summary>
    public class Kernel
    {
        public Kernel(string domainId)
        {
            DomainId = domainId;
            ElementsProvider = new ElementsProvider();
        }

        public string DomainId { get; private set; }
        public ElementsProvider ElementsProvider { get; private set; }
    }

    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void AddElement(string path, object element)
        {
            elements[path] = element;
        }

        /// <summary> The element registered under the path, or null. </summary>
        public T GetElement<T>(string path) where T : class
        {
            object element;
            elements.TryGetValue(path, out element);
            return element as T;
        }
    }
}

namespace ParametersManager.Architecture
{
    /// <summary>
    /// A parameter model: attributes by element path ("MDL#..|CFG#..|PRM#..|ATB#name"), and their
    /// lists of supported values ("..|ATB#name|PPT#SupportedValues").
    /// </summary>
    public class ParametersManagerBrick
    {
        private readonly Dictionary<string, IAttribute> elements = new Dictionary<string, IAttribute>();

        public IAttribute AddAttribute(string path, object value)
        {
            IAttribute attribute = new ParameterAttribute(value);
            elements[path] = attribute;
            return attribute;
        }

        /// <summary> The element at the path, or null. </summary>
        public object GetElement(string path)
        {
            IAttribute element;
            elements.TryGetValue(path, out element);
            return element;
        }
    }
}

namespace ParametersManager.Valorizations
{
    using GUILibraryInterfaces.Common.Services;

    public static class ElementPath
    {
        /// <summary> Finds "brick path|element path" in the kernel, or null. </summary>
        public static IAttribute GetAttribute(string path, Kernel kernel)
        {
            int separator = path.IndexOf('|');
            ParametersManagerBrick brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path.Substring(0, separator));
            return brick == null ? null : brick.GetElement(path.Substring(separator + 1)) as IAttribute;
        }
    }
}

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute
    {
        object Value { get; set; }

        event EventHandler ValueChanged;

        string AsString();
    }

    public class ParameterAttribute : IAttribute
    {
        private object value;

        public ParameterAttribute(object value)
        {
            this.value = value;
        }

        public event EventHandler ValueChanged;

        /// <summary> Raises ValueChanged when the value changes. </summary>
        public object Value
        {
            get { return value; }
            set
            {
                if (!Equals(this.value, value))
                {
                    this.value = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public string AsString()
        {
            return Convert.ToString(value);
        }
    }
}
