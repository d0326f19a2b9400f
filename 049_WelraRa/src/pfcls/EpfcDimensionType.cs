/*
 * Kinds of dimension: linear, radial, diameter, angular, plus a nil value.
 */
namespace pfcls
{
	public enum EpfcDimensionType
	{
		EpfcDIM_LINEAR,
		EpfcDIM_RADIAL,
		EpfcDIM_DIAMETER,
		EpfcDIM_ANGULAR,
		EpfcDimensionType_nil
	} ;
}
