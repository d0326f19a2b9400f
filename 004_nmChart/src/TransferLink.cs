using System;
using nmMUI;

namespace nmChart
{
	/// <summary>
	/// Карман простого кошелька для описания переноса линий.
	/// </summary>
	internal class TransferLink
	{
		int from;
		int to;

		public TransferLink()
		{
		} // TransferLink()
		public TransferLink( int fromValue, int toValue)
		{
			this.From = fromValue;
			this.To = toValue;
		} // TransferLink( int fromValue, int toValue)

		/// <summary>
		/// Проверяет пересечение с другим объектом.
		/// </summary>
		/// <param name="other">Аргумент для сравнения</param>
		/// <returns>true - если объекты пересекаются</returns>
		public bool IsIntersected( TransferLink other)
		{
			// True only when this range lies entirely inside the other one, e.g. 3..5 in 1..10.
			// Partial overlap such as 3..12 in 1..10 gives false.
			if( this.From >= other.From && this.To <= other.To)
				return true;
			return false;
		} // IsIntersected()

		public bool IsEmpty()
		{
			// A link made with the default constructor starts out empty.
			return this.from == 0 && this.to == 0;
		}

		#region Accessor methods
		public int From
		{
			get
			{
				return this.from;
			}
			set
			{
				// Zero is allowed; negative values throw and leave the field as it was.
				if( value >= 0)
				{
					this.from = value;
				}
				else
				{
					throw new System.ArgumentException( nmMUISupport.cs_TransferLink_PositiveValue_Error);
				}
			}
		} // From
		public int To
		{
			get
			{
				return this.to;
			}
			set
			{
				if( value >= 0)
				{
					this.to = value;
				}
				else
				{
					throw new System.ArgumentException( nmMUISupport.cs_TransferLink_PositiveValue_Error);
				}
			}
		} // To
		#endregion

		#region Object overrides

		public override bool Equals(object obj)
		{
			if( obj == null || obj.GetType() != this.GetType())
				return false;

			TransferLink arg = (TransferLink) obj;
			return this.From == arg.From && this.To == arg.To;
		}

		public override int GetHashCode()
		{
			// To fills the high bits above bit 16; a From of 65536 or more overlaps it, which only
			// causes extra hash collisions.
			return this.from | this.to << 16;
		}

		#endregion
	} // class TransferLink
} // namespace nmChart
