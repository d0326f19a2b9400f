namespace nmMathParser
{
  /// <summary>
  /// Raised by nmMathParserUI when new bounds, an enumeration or a formula are accepted: the lower and
  /// upper bound (null where absent) and their text form.
  /// </summary>
  public delegate void OnBoundChangedEventHandler(object sender, object objLower, object objUpper, string sStrVal);
}
