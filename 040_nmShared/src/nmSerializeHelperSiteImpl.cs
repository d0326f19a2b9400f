/*
 * Site that never intervenes. Returning false from both hooks copies every field and continues
 * after errors, the same as passing no site.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace nmShared
{
  public class nmSerializeHelperSiteImpl : InmSerializeHelperSite
  {
    bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi)
    {
      return false;
    }

    bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
    {
      return false;
    }
  }
}
