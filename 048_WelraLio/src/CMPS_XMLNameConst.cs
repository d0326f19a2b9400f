/*
 * Holds string constants as compile-time const values; other assemblies copy the literals in when
 * they are built, so changing one means rebuilding those callers too.
 */
namespace WelraLio
{
    public class CMPS_XMLNameConst
    {
        public const string AssemblyName = "assembly";
        public const string PartName = "part";
        public const string DimensionsName = "dimensions";
        public const string FeatureName = "feature";
        public const string DimensionName = "dimension";
        public const string PropertiesName = "Properties";
        public const string PropertyName = "Property";
        public const string massPropertiesName = "massProperties";
        public const string massPropertyName = "MProperty";
        public const string ProjectName = "Project";
        public const string EmptyStringMark = "LORNETRO_EMPTY_STRING_MARK";
    }
}
