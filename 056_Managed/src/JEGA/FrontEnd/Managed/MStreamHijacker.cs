using System;

namespace JEGA.FrontEnd.Managed
{
	public abstract partial class MStreamHijacker
		: System.IDisposable
	{
		private unsafe StreamHijacker* _guts;

		/// <summary>
		/// Derived classes that override this must call the base with true, or dsw() is never
		/// reached.
		/// </summary>
		protected virtual void Dispose(bool c)
		{
			// dsw() runs only on the true path.
			if (!c) { return; }
			dsw();
		}

		// Implement IDisposable.
		// Do not make this method virtual.
		// A derived class should not be able to override this method.
		public void Dispose()
		{
			Dispose( true );
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue
			// and prevent finalization code for this object
			// from executing a second time.
			System.GC.SuppressFinalize(this);
		}	
	}
}
