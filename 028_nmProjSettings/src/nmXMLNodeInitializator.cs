/*
 * Accumulates a node's display text piece by piece and, for each piece, records its character
 * range in the joined text, a part type and an optional background color in three parallel lists
 * that share the same index.
 */
using System.Drawing;
using System.Text;
using System.Collections.Generic;

namespace nmProjSettings
{

    //строитель отессоватных частей текста узла, хранит к каждой части тип и задний фон
    public class nmXMLNodeInitializator
    {
      
        private List<CharacterRange> _initStadyRanges;

        private List<nmXMLTextPartType> _initStadyTypes;

        private StringBuilder _initStadyTextBuilder;

        private List<Color?> _initStadyColor;

        public nmXMLNodeInitializator()
        {
            _initStadyRanges = new List<CharacterRange>();
            _initStadyTypes = new List<nmXMLTextPartType>();
            _initStadyColor = new List<Color?>();
            _initStadyTextBuilder = new StringBuilder();
        }

        public void AddPart(string Text, nmXMLTextPartType Type, Color? clrBackGround = null)
        {
            // Each range starts at the current length of the joined text, so after AddPart("<")
            // and AddPart("root") the ranges are (0,1) and (1,4) and Text is "<root".
            CharacterRange newRange = new CharacterRange(_initStadyTextBuilder.Length, Text.Length);
            _initStadyRanges.Add(newRange);

          _initStadyTypes.Add(Type);

          _initStadyColor.Add(clrBackGround);

          _initStadyTextBuilder.Append(Text);

        }

        public CharacterRange[] Ranges { get { return _initStadyRanges.ToArray(); } }

        public nmXMLTextPartType[] Types { get { return _initStadyTypes.ToArray(); } }

        public Color?[] Colors { get { return _initStadyColor.ToArray(); } }

        public string Text { get { return _initStadyTextBuilder.ToString(); } }
    }
}
