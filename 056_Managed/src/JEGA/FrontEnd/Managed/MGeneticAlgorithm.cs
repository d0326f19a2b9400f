using System;

namespace JEGA.FrontEnd.Managed
{
	public partial class MGeneticAlgorithm
		: System.IDisposable
	{
		private unsafe JEGA.Algorithms.GeneticAlgorithm* _theAlg;
		private MGeneticAlgorithmEvaluator _wrappedEvaler;

		protected virtual void Dispose(bool c)
		{
			// With false, as on a finalizer path, this returns before dsl(), so cleanup happens
			// only through an explicit Dispose call.
			if (!c) { return; }
			dsl();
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

	} // JEGA.FrontEnd.Managed.MGeneticAlgorithm

} // JEGA.FrontEnd.Managed
