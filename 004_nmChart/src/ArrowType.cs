/*
 * Byte-sized arrow choice; VarList.Arrow treats every value but LeftArrow alike.
 */
namespace nmChart
{
	public enum ArrowType : byte
	{
		DoubleArrow,
		LeftArrow
	}
} 
