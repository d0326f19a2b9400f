/*
 * Event data carrying which expander was used; parameterless defaults to left.
 */
using System;

namespace nmChart
{
	public class ExpandEventArgs: EventArgs
	{
		public bool Left;
		public ExpandEventArgs(bool LeftExpander)
		{
			Left = LeftExpander;
		}

		public ExpandEventArgs()
		{
			Left = true;
		}
	}
}
