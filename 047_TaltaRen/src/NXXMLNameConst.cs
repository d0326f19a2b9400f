/*
 * Groups the fixed name strings the program uses for assemblies, parts, dimensions, features,
 * properties, mass properties and the project, plus one marker string.
 */
namespace TaltaRen
{
    public class NXXMLNameConst
    {
        public const string AssemblyName                = @"assembly";
        public const string PartName                    = @"part";
        public const string DimensionsName              = @"dimensions";
        public const string FeatureName                 = @"feature";
        public const string DimensionName               = @"dimension";
        public const string PropertiesName              = @"Properties";
        public const string PropertyName                = @"Property";
        public const string massPropertiesName          = @"massProperties";
        public const string massPropertyName            = @"MProperty";
        public const string ProjectName                 = @"Project";
        /// <summary>
        /// getValueFromParam returns this in place of an empty string expression value, so an empty
        /// value stays distinct from the null it returns for an unsupported type.
        /// </summary>
        public const string EmptyStringMark             = @"IOSO_EMPTY_STRING_MARK";
    }
}
