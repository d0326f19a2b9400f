/*
 * A tree node that shows one XPath node as colored, markup-like text and maps mouse positions back
 * to the XML it displays. Initizalize splits the node into typed parts through
 * nmXMLNodeInitializator and keeps their ranges, types and background colors in parallel arrays
 * indexed by part. Draw measures each part, stores its on-screen rectangle in _drawStadyRects and
 * paints it. UpdateSelectedRegion, RedrawNeed and the Selected* members rely on those rectangles
 * and on _iCurrentSelectedRegion, so they give meaningful results only after the node has been
 * drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

namespace nmProjSettings
{
    //нода xml-дерева - отвечает за отрисовку текста ноды,зона, откуда берется текст- Navigator.name + Navigator.value. 
    public class nmXMLTreeNode : TreeNode
    {
        /// <summary>
        /// Positioned on the XML node this tree node shows; SelectedXMLElement, Initizalize and
        /// GetElemInxedByNav walk attributes on clones so it never moves.
        /// </summary>
        private XPathNavigator _navigator;

        //части текста ноды
        //диапазон
        public CharacterRange[] _drawStadyRanges;
        //последующего 
        public RectangleF[] _drawStadyRects;
        //тип
        public nmXMLTextPartType[] _drawStadyType;
        //и заднего фона
        public Color?[] _drawStadyBackGrundColor;

        //индекс части текста, находящийся в текущий момент в hot-state
        public int _iCurrentSelectedRegion = -1;


        /// <summary>
        /// The parts are built here, so background colors are read from paintedElemPairs only at
        /// construction; later changes to the dictionary reach this node only when it is recreated.
        /// </summary>
        public nmXMLTreeNode(XPathNavigator navigator, Dictionary<XPathNavigator, Color> paintedElemPairs)
        {
            _navigator = navigator;
            Initizalize(paintedElemPairs);
        }

        public XPathNavigator Navigator { get { return _navigator; } }

        /// <summary>
        /// Returns the attribute under the selected part when that part is an attribute name or
        /// value, otherwise this node's navigator; it needs a selected part, because at -1 the
        /// array access throws.
        /// </summary>
        public XPathNavigator SelectedXMLElement
        {
            get
            {
                //в случае если отмечен аттрибут
                if (nmXMLTextPartType.xmlAttributeValue == _drawStadyType[_iCurrentSelectedRegion] ||
                    nmXMLTextPartType.xmlAttributeName == _drawStadyType[_iCurrentSelectedRegion])
                {
                    // Counting attribute-name parts up to and including the selected one gives the
                    // attribute's 1-based position: for parts <, a, space, x, =", 1, ", space, y,
                    // =", 2, ", > selecting index 10 counts names at 3 and 8, giving 2, so one
                    // MoveToNextAttribute after the first reaches y.
                    int iSelectedAttrInd = 0;
                    for (int i = 0; i <= _iCurrentSelectedRegion; ++i)
                        if (_drawStadyType[i] == nmXMLTextPartType.xmlAttributeName)
                            ++iSelectedAttrInd;

                    // If the element turns out to have no attributes, the property falls through
                    // to Navigator.
                    XPathNavigator navAttrElem = _navigator.Clone();
                    if (navAttrElem.MoveToFirstAttribute())
                    {
                        for (int i = 1; i < iSelectedAttrInd; ++i)
                            navAttrElem.MoveToNextAttribute();
                        return navAttrElem;
                    }
                }
                //иначе - то, что есть в детерминированном состоянии
                return Navigator;
            }
        }

        public nmXMLTextPartType SelectedType { get { return _drawStadyType[_iCurrentSelectedRegion]; } }

        public int SelectedRegion
        {
            get { return _iCurrentSelectedRegion; }
            set { _iCurrentSelectedRegion = value; }
        }

        /// <summary>
        /// Rectangle of the selected part from the last Draw, with float coordinates truncated
        /// toward zero by the int casts.
        /// </summary>
        public Rectangle SelectedAtrrRect
        {
            get { return new Rectangle(
                (int)_drawStadyRects[_iCurrentSelectedRegion].X,
                (int)_drawStadyRects[_iCurrentSelectedRegion].Y,
                (int)_drawStadyRects[_iCurrentSelectedRegion].Width,
                (int)_drawStadyRects[_iCurrentSelectedRegion].Height); 
            }
        }

        /// <summary>
        /// Text of the selected part, cut out of the node's joined Text by its range.
        /// </summary>
        public string SelectedAtrrValue { get { return Text.Substring(_drawStadyRanges[_iCurrentSelectedRegion].First, _drawStadyRanges[_iCurrentSelectedRegion].Length); } }

        public Color? SelectedBackGroundColor
        {
            get { return _drawStadyBackGrundColor[_iCurrentSelectedRegion]; }
            set { _drawStadyBackGrundColor[_iCurrentSelectedRegion] = value; }
        }

        //строит по navigator'у части текста с типом
        public void Initizalize(Dictionary<XPathNavigator,Color> paintedElemPairs)
        {
            nmXMLNodeInitializator initializator = new nmXMLNodeInitializator();

            // Elements and the root get tag-like text with every attribute as name and quoted
            // value, and only the attribute values take a color from paintedElemPairs; comments
            // and all other node types become one colored part holding their whole value.
            switch (_navigator.NodeType)
            {
                //инициализация норм элемента xml-файла
                case XPathNodeType.Root:
                case XPathNodeType.Element:
                    //добавляем все аттрибуты
                    initializator.AddPart("<", nmXMLTextPartType.xmlOther);
                    initializator.AddPart(_navigator.Name, nmXMLTextPartType.xmlTagName);
            
                    if (_navigator.HasAttributes)
                    {
                        XPathNavigator navAttr = _navigator.Clone();
                        if (navAttr.MoveToFirstAttribute())
                        {
                            do
                            {
                                initializator.AddPart(" ", nmXMLTextPartType.xmlOther);
                                initializator.AddPart(navAttr.Name, nmXMLTextPartType.xmlAttributeName);
                                initializator.AddPart("=\"", nmXMLTextPartType.xmlOther);
                                initializator.AddPart(navAttr.Value, nmXMLTextPartType.xmlAttributeValue, paintedElemListExtensions.GetColor(paintedElemPairs, navAttr));
                                initializator.AddPart("\"", nmXMLTextPartType.xmlOther);
                            }
                            while(navAttr.MoveToNextAttribute());
                        }
                    }
                    // A childless element ends with "/>", so <a x="1"/> becomes the parts <, a,
                    // space, x, =", 1, ", />.
                    if (!_navigator.HasChildren)
                      initializator.AddPart("/>", nmXMLTextPartType.xmlOther);
                    else
                      initializator.AddPart(">", nmXMLTextPartType.xmlOther);
                    
                    break;

                case XPathNodeType.Comment:
                    // Newlines become spaces so the text stays on one line.
                    initializator.AddPart(_navigator.Value.Replace('\n',' '), nmXMLTextPartType.xmlTagText, paintedElemListExtensions.GetColor(paintedElemPairs, _navigator));
                    break;

                //инициализация элемента с обычным текстом в файле
                default:
                    initializator.AddPart(_navigator.Value.Replace('\n', ' '), nmXMLTextPartType.xmlTagValue, paintedElemListExtensions.GetColor(paintedElemPairs, _navigator));
                    break;

            }

            _drawStadyRanges = initializator.Ranges;
            _drawStadyType = initializator.Types;
            // Rectangles start empty and are filled by Draw, one per part.
            _drawStadyRects = new RectangleF[_drawStadyType.Length];
            _drawStadyBackGrundColor = initializator.Colors;
            // Setting TreeNode.Text makes the joined parts the node's label, which Draw and
            // SelectedAtrrValue slice by range.
            Text = initializator.Text;
        }

        //отрисовка:заливка фона, отрисовка частей текста, раскрашивание в соответствии с типом
        public void Draw(Graphics graphics, Rectangle bounds, StringFormat baseFormat, Font font, bool bIsHot)
        {
            // Any exception while measuring or drawing is caught and dropped, leaving whatever was
            // already painted.
            try
            {
                //заливка фона
                using(SolidBrush brush = new System.Drawing.SolidBrush(Color.White))
                {
                  graphics.FillRectangle(brush, bounds);
                }

                //накладываем диапазоны
                StringFormat format = new StringFormat(baseFormat);
                Region[] drawStadyRegions;
                // GDI+ accepts at most 32 measurable character ranges per StringFormat, so longer
                // part lists are measured in blocks.
                if (_drawStadyRanges.Length <= 32)
                {
                  format.SetMeasurableCharacterRanges(_drawStadyRanges);
                  drawStadyRegions = graphics.MeasureCharacterRanges(Text, font, bounds, format);

                }
                else
                {
                    //больше 32 диапазонов - измеряем блоками в цикле
                    int iCharPerAMesurement = 32;
                    int iStability = _drawStadyRanges.Length;

                    List<Region> drawStadyRegionsList = new List<Region>();
                    // Block count is the ceiling of parts over 32: for 70 parts, ceil(70/32) = 3
                    // blocks of 32, 32 and 70 - 2*32 = 6.
                    for (int i = 0; i < Math.Ceiling((double)iStability / iCharPerAMesurement); i++)
                    {
                        //либо остаток, либо 32 в блок
                        int iCurrentChanel = iStability < (i + 1) * iCharPerAMesurement ? iStability - i * iCharPerAMesurement : iCharPerAMesurement;
                        CharacterRange[] drawStadyRangesSub = new CharacterRange[iCurrentChanel];
                        for (int j = 0; j < iCurrentChanel; ++j)
                            drawStadyRangesSub[j] = _drawStadyRanges[j + i * iCharPerAMesurement];

                        // Each block reuses format with a new range set; regions come back in
                        // range order, so appending them keeps each region's index equal to its
                        // part index.
                        format.SetMeasurableCharacterRanges(drawStadyRangesSub);
                        Region[] drawStadyRegionsSub = graphics.MeasureCharacterRanges(Text, font, bounds, format);

                        drawStadyRegionsList.AddRange(drawStadyRegionsSub);
                    }
                    drawStadyRegions = drawStadyRegionsList.ToArray();
                }

                //отрисовка текста - разбаваение на части в соответствии с типом
                nmXMLTreeView xmlTreeView = TreeView as nmXMLTreeView;
                for (int i = 0; i < drawStadyRegions.Length; i++)
                {
                    // Storing the bounds here is what hit testing and SelectedAtrrRect later work
                    // from.
                    _drawStadyRects[i] = drawStadyRegions[i].GetBounds(graphics);
                    RectangleF rect = _drawStadyRects[i];

                    //если установлен фон
                    if (_drawStadyBackGrundColor[i] != null)
                    {
                        using (SolidBrush brush = new System.Drawing.SolidBrush((Color)_drawStadyBackGrundColor[i]))
                        {
                            graphics.FillRectangle(brush, rect);
                        }
                    }
                    //цвет по типу
                    SolidBrush brushText = null;
                    Point pt = xmlTreeView.PointToClient(Control.MousePosition);

                    // Markup and tag names are blue, attribute names brown, and values and comment
                    // text black.
                    if (_drawStadyType[i] == nmXMLTextPartType.xmlOther)
                        brushText = new SolidBrush(System.Drawing.Color.Blue);
                    if (_drawStadyType[i] == nmXMLTextPartType.xmlTagName)
                        brushText = new SolidBrush(System.Drawing.Color.Blue);
                    if (_drawStadyType[i] == nmXMLTextPartType.xmlTagValue)
                        brushText = new SolidBrush(System.Drawing.Color.Black);
                    if (_drawStadyType[i] == nmXMLTextPartType.xmlTagText)
                        brushText = new SolidBrush(System.Drawing.Color.Black);
                    if (_drawStadyType[i] == nmXMLTextPartType.xmlAttributeName)
                        brushText = new SolidBrush(System.Drawing.Color.Brown);
                    if (_drawStadyType[i] == nmXMLTextPartType.xmlAttributeValue)
                        brushText = new SolidBrush(System.Drawing.Color.Black);

                    // A part whose background is the system highlight color gets white text
                    // instead of its type color.
                    if ((_drawStadyBackGrundColor[i] != null) && (_drawStadyBackGrundColor[i] == System.Drawing.SystemColors.Highlight))
                        brushText = new SolidBrush(Color.White);

                    // Empty parts, such as an empty attribute value, are not drawn; each other
                    // part is drawn at the top-left of its measured bounds with the same format.
                    if (_drawStadyRanges[i].Length != 0)
                      graphics.DrawString(
                        Text.Substring(_drawStadyRanges[i].First, _drawStadyRanges[i].Length), 
                        font, 
                        brushText, 
                        rect.Location,
                        format);

                    if (brushText != null)
                        brushText.Dispose();
                }
            }
            catch (Exception)
            {
            }

        }

        //нужно ли перерисовать при наведении позиции мыши iX,iY
        public bool RedrawNeed(int iX, int iY)
        {
            //если заходим уже внутрь hot-элемента
            if (-1 != _iCurrentSelectedRegion && _drawStadyRects[_iCurrentSelectedRegion].Contains(iX, iY))
                return false;

            //если находимся в hot - состоянии на другом элеиенте
            for (int i = 0; i < _drawStadyRects.Length; ++i)
                if (nmXMLTextPartType.xmlAttributeValue == _drawStadyType[i] ||
                    nmXMLTextPartType.xmlTagValue == _drawStadyType[i])
                    if (_drawStadyRects[i].Contains(iX, iY))
                        return true;

            // Reached only when no attribute-value or text-value rectangle holds the point, so
            // names, markup and empty space never ask for a redraw.
            return false;            
            
        }

        //курсор над элементом текста- определяем его позицию
        public void UpdateSelectedRegion()
        {
            // The as-cast assumes the node belongs to an nmXMLTreeView; the current mouse position
            // is read directly and converted to that control's client coordinates.
            nmXMLTreeView xmlTreeView = TreeView as nmXMLTreeView;
            Point pt = xmlTreeView.PointToClient(Control.MousePosition);

            // The first part whose rectangle holds the pointer wins; with no hit the selection
            // stays -1, which the Selected* members cannot index.
            _iCurrentSelectedRegion = -1;
            for (int i = 0; i < _drawStadyRects.Length; i++)
              if (InRect(_drawStadyRects[i], pt))
              {
                  _iCurrentSelectedRegion = i;
                  return ;
              }
        }

        //внутри ли
        private bool InRect(RectangleF rect, Point pt)
        {
            // Unlike RectangleF.Contains used in RedrawNeed, this test includes the right and
            // bottom edges, so a pointer on a part's far edge counts as inside here but not there.
            if (rect.Left <= pt.X && rect.Right >= pt.X && rect.Y <= pt.Y && rect.Bottom >= pt.Y)
                return true;
            return false;
        }

        public void SetBackColorByIndex(int iIndex,Color? clr)
        {
            // iIndex is a part index, such as the value returned by GetElemInxedByNav; the color
            // shows after the next Draw.
            _drawStadyBackGrundColor[iIndex] = clr;
        }

        public Color? GetBackColorByIndex(int iIndex)
        {
            return _drawStadyBackGrundColor[iIndex];
        }

        //по xpathnavigator'у определить подсвеченную часть текста
        public int GetElemInxedByNav(XPathNavigator navToFind)
        {
            //если текст - то вернуть индекс=0, если атрибут - то поиск сложнее
            if (_navigator.IsSamePosition(navToFind))
                return 0;

            // Text, comment and element nodes match only themselves at index 0; any other
            // non-attribute navigator is not part of this node.
            if (navToFind.NodeType != XPathNodeType.Attribute)
                return -1;

            // A clone walks the attributes in step with the attribute-value parts, so the nth
            // value part is compared with the nth attribute.
            XPathNavigator tempSelNav = _navigator.Clone();
            if (!tempSelNav.MoveToFirstAttribute())
                return -1;

            // The counter tracks the part index, so the result is the index of the attribute's
            // value part: with parts <, a, space, x, =", 1, ", space, y, =", 2, ", > attribute y
            // is matched at 10.
            int iIndexCounter = 0;
            for (int i = 0; i < _drawStadyType.Length; i++ )
            {
                if (_drawStadyType[i] == nmXMLTextPartType.xmlAttributeValue)
                {
                    if (tempSelNav.IsSamePosition(navToFind))
                         return iIndexCounter;

                    //последний атрибут не найден у навигатора - больше его нету
                    if (!tempSelNav.MoveToNextAttribute())
                         return -1;                    
                }

                iIndexCounter++;
            }
            return -1;
        }
    }
}
