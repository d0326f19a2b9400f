// The strongly typed resource class that iosoTableInfoCtl and iosoCalcNodesInfoButton read
// (Properties.Resources.*); the images are blank placeholders in Resources.resx.
namespace nmGridProtocol.Properties {

	internal class Resources {

		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null))
					resourceMan = new global::System.Resources.ResourceManager("nmGridProtocol.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static global::System.Drawing.Bitmap AttachmentHS {
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AttachmentHS"); }
		}

		internal static global::System.Drawing.Bitmap exclamation12 {
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("exclamation12"); }
		}

		internal static global::System.Drawing.Bitmap statistic24 {
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("statistic24"); }
		}
	}
}
