using System;

namespace JEGA.FrontEnd.Managed
{
	public partial class MFitnessRecord
		: System.IDisposable
	{
		private unsafe JEGA.Algorithms.FitnessRecord* _guts;

		protected virtual void Dispose(bool c)
		{
			// A false argument skips dsv() entirely, so the record's cleanup depends on callers
			// invoking Dispose.
			if (!c) { return; }
			dsv();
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
