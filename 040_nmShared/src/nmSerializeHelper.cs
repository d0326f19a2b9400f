/*
 * Field-by-field serialization through reflection. Serialize and Deserialize walk the instance
 * fields of the object's runtime type, public and non-public. Each field is copied to or from
 * SerializationInfo under its own name. An optional site can skip a field before the copy, sees
 * any exception the copy threw, and can stop the walk after it. Without a site, copy errors are
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace nmShared
{
  public class nmSerializeHelper
  {
    public static Dictionary<object, nmSerializeHelper.DeserializeField> DeserializeProblemFields = new Dictionary<object, nmSerializeHelper.DeserializeField>();
    protected const string csCollectionBaseSerializingName = "CollectionBase+list";
    protected const BindingFlags cBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Serialize(object obj, SerializationInfo info, StreamingContext context, InmSerializeHelperSite SerializeHelperSite)
    {
      // GetFields does not return private fields declared by base classes, so only the type's own
      // private fields and inherited non-private ones are copied.
      foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
        // True from BeforeOperation skips the field. True from AfterOperation ends the walk, and
        // later fields are left unwritten.
        if (!field.IsNotSerialized && !field.IsStatic && (SerializeHelperSite == null || !SerializeHelperSite.BeforeOperation(nmSerializeDirection.Serialize, obj, info, context, field)))
        {
          Exception e = (Exception) null;
          try
          {
            info.AddValue(field.Name, field.GetValue(obj));
          }
          catch (Exception ex)
          {
            e = ex;
          }
          if (SerializeHelperSite != null && SerializeHelperSite.AfterOperation(nmSerializeDirection.Serialize, obj, info, context, field, e))
            return;
        }
      }
    }

    public static void Deserialize(object obj, SerializationInfo info, StreamingContext context, InmSerializeHelperSite SerializeHelperSite)
    {
      foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
        if (!field.IsNotSerialized && (SerializeHelperSite == null || !SerializeHelperSite.BeforeOperation(nmSerializeDirection.Deserialize, obj, info, context, field)))
        {
          Exception e = (Exception) null;
          try
          {
            // A missing key makes GetValue throw. Without a site, that field keeps its current
            // value.
            field.SetValue(obj, info.GetValue(field.Name, field.FieldType));
          }
          catch (Exception ex)
          {
            e = ex;
          }
          if (SerializeHelperSite != null && SerializeHelperSite.AfterOperation(nmSerializeDirection.Deserialize, obj, info, context, field, e))
            return;
        }
      }
    }

    /// <summary>
    /// Record that ties a value to an owner object and a field name.
    /// </summary>
    public class DeserializeField
    {
      public object Owner;
      public string Name;
      public object Value;

      public DeserializeField()
      {
      }

      public DeserializeField(object owner, string name, object data)
        : this()
      {
        this.Owner = owner;
        this.Name = name;
        this.Value = data;
      }
    }
  }
}
