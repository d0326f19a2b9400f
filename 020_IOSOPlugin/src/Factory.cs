/*
 * Plugin factory for the host application: it reports a fixed identifier and display name, and
 * builds the IOSOPlugin instance.
 */
using TFlex;

namespace IOSOPlugin
{
	public class Factory : PluginFactory
	{
		public override Plugin CreateInstance()
		{
			return new IOSOPlugin( this );
		}

		public override System.Guid ID
		{
			get { return new System.Guid( "{9DD61F15-5DD6-46D9-B6B5-D3CFDE84883A}" ); }
		}

		public override string Name
		{
			get { return "Поддержка интеграции с платформой IOSO"; }
		}
	}
}
