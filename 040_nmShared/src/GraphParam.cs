/*
 * Serializable value that pairs a name and an array index with a colour and a font, and prints as
 * its name.
 */
using System;
using System.Drawing;

namespace nmShared
{
  [Serializable]
  public struct GraphParam
  {
    public string Name;
    public int ArrIndex;
    public Color ForeColor;
    public Font Font;

    public override string ToString()
    {
      return this.Name;
    }
  }
}
