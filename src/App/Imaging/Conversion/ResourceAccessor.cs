using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Resources;
using System.Globalization;

namespace App.Imaging.Conversion
{
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCodeAttribute]
    internal sealed class ResourceAccessor
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        internal ResourceAccessor()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                ResourceManager manager;

                if (ReferenceEquals(resourceManager, null))
                {
                    manager = new ResourceManager("ႷႣႤ.Ⴍ", typeof(ResourceAccessor).Assembly);
                    resourceManager = manager;
                }
                return resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
