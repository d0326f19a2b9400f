/*
 * A CollectionBase collection whose operations are all handed to nmListHelper, which acts on the
 * inner List. The methods are virtual so a subclass can change each operation.
 */
using System;
using System.Collections;

namespace nmShared
{
	/// <summary>
	/// Summary description for nmCollection.
	/// </summary>
	public class nmCollection : CollectionBase
	{
		#region Public methods
		public virtual int Add(object objItem)
		{
			// List is CollectionBase's IList view, so items added or replaced through it pass
			// through the CollectionBase OnInsert, OnSet and OnValidate hooks.
			return nmListHelper.Add(List, objItem);
		}

		public virtual void AddRange(CollectionBase clnSource)
		{
			nmListHelper.AddRange(List, clnSource);
		}

		public virtual void AddRange(IList lstSource)
		{
			nmListHelper.AddRange(List, lstSource);
		}

		public virtual void AddRange(Object[] arrSource)
		{
			nmListHelper.AddRange(List, arrSource);
		}

		public virtual int Set(int iIndex, object objItem)
		{
			return nmListHelper.Set(List, iIndex, objItem);
		}

		public virtual object Item(int iIndex)
		{
			return nmListHelper.Item(List, iIndex);
		}

		public virtual int IndexOf(object objItem)
		{
			return nmListHelper.IndexOf(List, objItem);
		}

		public virtual bool CheckBounds(int iIndex)
		{
			return nmListHelper.CheckBounds(List, iIndex);
		}

		public virtual bool Move(object objItem, int iIndexNew)
		{
			return nmListHelper.Move(List, objItem, iIndexNew);
		}
		#endregion
	}
}
