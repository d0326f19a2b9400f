/*
 * Plugin that hands every REST callback from the host to RestCallbackHandlers.Handle and returns
 * its response unchanged.
 */
using TFlex;
using TFlex.Model;
using TFlex.Model.Model3D;
using TFlex.Rest;

namespace IOSOPlugin
{
	public class IOSOPlugin : Plugin
	{
		public IOSOPlugin( Factory factory ) : base( factory ) { }

		protected override Response OnCallRestCallback( TFlex.Rest.Request request )
		{
			return RestCallbackHandlers.Handle( request );
		}
	}

}
