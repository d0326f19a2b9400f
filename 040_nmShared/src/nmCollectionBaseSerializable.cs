/*
 * Gives a CollectionBase subclass custom serialization. Serialize writes the derived object's
 * fields through nmSerializeHelper and then writes the inner list under one fixed key. Deserialize
 * reads the fields back and keeps the list in a temporary field. The items reach InnerList only in
 * the IDeserializationCallback, after the whole object graph is rebuilt. The virtual
 * OnDeserialization hook then runs for derived classes. Protected helpers turn the items into id
 * lookups and id lists.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace nmShared
{
  [DebuggerDisplay("Count: {Count}")]
  public class nmCollectionBaseSerializable : CollectionBase, IDeserializationCallback
  {
    private const string csCollectionBaseSerializingName = "CollectionBase+list";
    /// <summary>
    /// Holds the list that Deserialize read until the callback runs. It is marked NonSerialized so
    /// it is not written itself.
    /// </summary>
    [NonSerialized]
    private ArrayList m_alTmpDeserializeInnerList;

    /// <summary>
    /// objOffspring is the derived instance whose fields are written. A null site writes every
    /// non-static instance field that is not marked NonSerialized.
    /// </summary>
    public void Serialize(object objOffspring, SerializationInfo info, StreamingContext context, InmSerializeHelperSite SerializeHelperSite)
    {
      nmSerializeHelper.Serialize(objOffspring, info, context, SerializeHelperSite);
      info.AddValue("CollectionBase+list", (object) this.InnerList);
    }

    public void Serialize(object objOffspring, SerializationInfo info, StreamingContext context)
    {
      this.Serialize(objOffspring, info, context, (InmSerializeHelperSite) null);
    }

    public void Deserialize(object objOffspring, SerializationInfo info, StreamingContext context, InmSerializeHelperSite SerializeHelperSite)
    {
      nmSerializeHelper.Deserialize(objOffspring, info, context, SerializeHelperSite);
      // Cleared first so that a failed read below leaves null, and the callback then adds nothing.
      this.m_alTmpDeserializeInnerList = (ArrayList) null;
      try
      {
        // Any failure, such as a missing key, is swallowed, and the collection stays empty after
        // the callback.
        this.m_alTmpDeserializeInnerList = (ArrayList) info.GetValue("CollectionBase+list", Type.GetType("System.Collections.ArrayList"));
      }
      catch
      {
      }
    }

    public void Deserialize(object objOffspring, SerializationInfo info, StreamingContext context)
    {
      this.Deserialize(objOffspring, info, context, (InmSerializeHelperSite) null);
    }

    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // Items are appended, not swapped in, so anything already in InnerList stays in front of
      // them.
      if (this.m_alTmpDeserializeInnerList != null)
        this.InnerList.AddRange((ICollection) this.m_alTmpDeserializeInnerList);
      this.OnDeserialization();
    }

    public virtual void OnDeserialization()
    {
    }

    // Lookups that the derived collections of nmProjInfo build from their items (id of each item).
    protected System.Collections.Generic.Dictionary<uint, T> ToDictionary<T>(Func<T, uint> key)
    {
      System.Collections.Generic.Dictionary<uint, T> result = new System.Collections.Generic.Dictionary<uint, T>();
      // On a duplicate key the later item overwrites the earlier one. An item that is not a T
      // makes the foreach cast throw.
      foreach (T item in this.InnerList)
        result[key(item)] = item;
      return result;
    }

    /// <summary>
    /// Maps each id to its position, giving id(i) the index i. On duplicates the later index wins:
    /// ids 7, 9, 7 give {7: 2, 9: 1}.
    /// </summary>
    protected System.Collections.Generic.Dictionary<uint, int> ToMap(Func<int, uint> id)
    {
      System.Collections.Generic.Dictionary<uint, int> result = new System.Collections.Generic.Dictionary<uint, int>();
      for (int i = 0; i < this.Count; i++)
        result[id(i)] = i;
      return result;
    }

    /// <summary>
    /// Ids come out in list order, and duplicates are kept.
    /// </summary>
    protected System.Collections.Generic.List<uint> ToIds(Func<int, uint> id)
    {
      System.Collections.Generic.List<uint> result = new System.Collections.Generic.List<uint>();
      for (int i = 0; i < this.Count; i++)
        result.Add(id(i));
      return result;
    }
  }
}
