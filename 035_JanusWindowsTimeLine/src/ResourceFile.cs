using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Janus.Windows.TimeLine
{
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [DebuggerNonUserCode]
  internal class ResourceFile
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;
    
    internal ResourceFile()
    {
    }
    
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals((object) ResourceFile.resourceMan, (object) null))
        {
          ResourceManager resourceManager = new ResourceManager("Janus.Windows.TimeLine.ResourceFile", typeof (ResourceFile).Assembly);
          ResourceFile.resourceMan = resourceManager;
        }
        return ResourceFile.resourceMan;
      }
    }
    
    internal static CultureInfo Culture
    {
      get
      {
        return ResourceFile.resourceCulture;
      }
      set
      {
        ResourceFile.resourceCulture = value;
      }
    }
    
    internal static Bitmap ClockAdd
    {
      get
      {
        object @object = ResourceFile.ResourceManager.GetObject("clock_add", ResourceFile.resourceCulture);
        return (Bitmap) @object;
      }
    }
    
    internal static Bitmap ClockDelete
    {
      get
      {
        object @object = ResourceFile.ResourceManager.GetObject("clock_delete", ResourceFile.resourceCulture);
        return (Bitmap) @object;
      }
    }
    
    internal static Bitmap ClockPink
    {
      get
      {
        object @object = ResourceFile.ResourceManager.GetObject("clock_pink", ResourceFile.resourceCulture);
        return (Bitmap) @object;
      }
    }
    
    internal static Bitmap ClockYellow
    {
      get
      {
        object @object = ResourceFile.ResourceManager.GetObject("clock_yellow", ResourceFile.resourceCulture);
        return (Bitmap) @object;
      }
    }
  }
}
