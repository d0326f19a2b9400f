/*
 * Draws one model as a card on a grid diagram: a header with the model name and a menu button,
 * then three rows for settings, files and parameters, each of which can show a warning or error
 * icon from the diagnostics store. Setting Position turns the grid cell into a pixel origin and
 * the hit rectangles. Draw paints the card and also recomputes the connector points and the
 * per-row tooltip texts and icon rectangles. The mouse methods test points against the rectangles
 * from the last Position assignment and the lists filled by the last Draw, so both must run before
 * those methods give useful answers.
 */
using System;
using nmShared;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using nmProjInfo;
using nmMUI;
namespace nmProjSettings
{
    public class nmDrawModel:IDrawElement
    {
        /// <summary>
        /// Static sizes are computed once from draw_settings.Instance when the type is first used,
        /// so later changes to those settings do not resize existing or new cards.
        /// </summary>
        public  static int placement_width=draw_settings.Instance.element_max__node_width*draw_settings.pixel_per_grid_node;
        public  static int placement_height=draw_settings.Instance.element_max__node_height*draw_settings.pixel_per_grid_node;
        /// <summary>
        /// The header is 3 grid nodes tall and each of the three rows 2 nodes, and the pixel
        /// versions are these node counts times pixel_per_grid_node.
        /// </summary>
        private static int header_node_height=3;
        private static int header_height_pixel=draw_settings.pixel_per_grid_node*header_node_height;
        private static int component_node_height=2;
        private static int component_height_pixel=draw_settings.pixel_per_grid_node*component_node_height;
        private bool _IsAlgorithmMode;
        private nmModelInfo _hostModel;
        private Point _Position; 
        private System.Drawing.Drawing2D.GraphicsPath _Bound = new System.Drawing.Drawing2D.GraphicsPath();
   
        Image _image ;
        string _caption;
        Image _captionImage;
        int _x;
        int _y;
        RectangleF _headerRect;
        RectangleF _elem1Rect;
        RectangleF _elem2Rect;
        RectangleF _elem3Rect;
        Rectangle _HeaderButtonRect;
        Point _File_In_Connector;
        Point _File_Out_Connector;
        Point _Param_In_Connector;
        Point _Param_Out_Connector;
        Point _Header_In_Connector;
        Point _Header_Out_Connector;
        /// <summary>
        /// Extra pixels added to Y per column in non-algorithm mode, and added again to the
        /// connector Y values so that links line up with the shifted card.
        /// </summary>
        int _magic=3;

         /// <summary>
         /// Indexed by zero-based row and rebuilt on every Draw: the diagnostic category each row
         /// queries, and the tooltip text and icon rectangle it produced.
         /// </summary>
         List<lornetroDiagnostics.Message.Categories> _pos_to_cat = new List<lornetroDiagnostics.Message.Categories>();
         List<string> _lastMessage = new List<string>();
         List<Rectangle> _lastMsgRect = new List<Rectangle>();
                  
        /// <summary>
        /// -1 means nothing, 0 the header and 1 to 3 the rows; the focused item gets a thicker
        /// border, and any selection paints the header in the active colour.
        /// </summary>
        int _focusedElem = -1;
        int _selectedElem =-1;
        public nmDrawModel(nmModelInfo hostModel, Image image, bool IsAlgorithmMode, string caption = null, Image captionImage = null)
        {
            HostModel = hostModel;
            _image = image;
            _IsAlgorithmMode = IsAlgorithmMode;
            _caption = caption;
            _captionImage = captionImage;
        }
        public uint ModelID
        {
            get
            {
                return HostModel.ID;
            }
 
        }
        public bool IsSelected
        {
            get
            {
                return (_selectedElem != -1);
            }
        }
        public Point Position
        {
            get
            {
                return _Position;
            }
            set
            {
                _Position = value;
                // X steps by the element width plus the horizontal gap, in nodes, scaled to pixels
                // and offset by the start coordinate.
                _x = ((_Position.X) * (draw_settings.Instance.element_max__node_width + draw_settings.Instance.nodes_between_elem_horisont)) * draw_settings.pixel_per_grid_node +                    
                    draw_settings.Instance.X_start_placement_coor;
                if (!_IsAlgorithmMode)
                {
                    // In diagram mode each column also moves down one element height plus _magic
                    // pixels, giving a staircase. For example, Position (2,1) advances (1+2)=3
                    // element heights plus one vertical gap, then adds 2*3=6 pixels.
                    _y = ((_Position.Y+_Position.X) * draw_settings.Instance.element_max__node_height + _Position.Y * draw_settings.Instance.nodes_between_elem_vert) * draw_settings.pixel_per_grid_node + draw_settings.Instance.Y_start_placement_coor
                        +_Position.X*_magic;
                }
                else
                {
                    _y = (_Position.Y* draw_settings.Instance.element_max__node_height + _Position.Y * draw_settings.Instance.nodes_between_elem_vert) * draw_settings.pixel_per_grid_node+draw_settings.Instance.Y_start_placement_coor ;
                }
                // The menu button sits 2 nodes in from the right edge, starts at 35% of the header
                // height and is 1.5 nodes square, matching the three lines drawn in DrawHeader.
                _headerRect = new RectangleF(_x,_y,placement_width, header_height_pixel);
                _HeaderButtonRect = new Rectangle(_x + placement_width - draw_settings.pixel_per_grid_node*2, (int)(_y + header_height_pixel*0.35),(int)(draw_settings.pixel_per_grid_node*1.5),(int)(draw_settings.pixel_per_grid_node*1.5));
                int i=0,j,k;
                k=0;
                j=_x;
                // Rows stack directly under the header with no gap. Because RectangleF.Contains
                // excludes the bottom edge, the four hit rectangles never overlap.
                i=_y+0+header_height_pixel;
                _elem1Rect=new RectangleF(j,i,placement_width,component_height_pixel);
                i=_y+component_height_pixel+header_height_pixel;
                _elem2Rect = new RectangleF(j, i, placement_width, component_height_pixel);
                i=_y+2*component_height_pixel+header_height_pixel;
                _elem3Rect = new RectangleF(j, i, placement_width, component_height_pixel);
            }
        }
        /// <summary>
        /// Gives the card's top-left corner in grid nodes, with the same stepping as the Position
        /// setter plus nodes_to_outer_boundary. It leaves out the start pixel offset and _magic,
        /// which the connector code adds back after converting to pixels.
        /// </summary>
        public Point NodeCoorPosition()
        {
            if (!_IsAlgorithmMode)
            {
                
                    return new Point(Position.X * (draw_settings.Instance.element_max__node_width + draw_settings.Instance.nodes_between_elem_horisont) + draw_settings.Instance.nodes_to_outer_boundary,
                        (_Position.Y+_Position.X) * draw_settings.Instance.element_max__node_height + _Position.Y * draw_settings.Instance.nodes_between_elem_vert + draw_settings.Instance.nodes_to_outer_boundary
                        );
               
            }
            else
            {
                return new Point(Position.X * (draw_settings.Instance.element_max__node_width + draw_settings.Instance.nodes_between_elem_horisont) + draw_settings.Instance.nodes_to_outer_boundary,
                                    _Position.Y * draw_settings.Instance.element_max__node_height + _Position.Y * draw_settings.Instance.nodes_between_elem_vert 
                                    + draw_settings.Instance.nodes_to_outer_boundary);
            }
           
        }

        public Point File_In_Connector
        {
            get
            {
                return _File_In_Connector;
            }
            set
            {
                _File_In_Connector = value;
            }

        }
        public Point File_Out_Connector
        {
            get
            {
                return _File_Out_Connector;
            }
            set
            {
                _File_Out_Connector = value;
            }

        }
        public Point Param_In_Connector
        {
            get
            {
                return _Param_In_Connector;
            }
            set
            {
                _Param_In_Connector = value;
            }

        }
        public Point Param_Out_Connector
        {
            get
            {
                return _Param_Out_Connector;
            }
            set
            {
                _Param_Out_Connector = value;
            }

        }
        public nmModelInfo HostModel
        {
            get
            {
                return _hostModel;
            }
            set
            {
                _hostModel = value;
            }
        }
        public Point Header_In_Connector
        {
            get
            {
                return _Header_In_Connector;
            }
            set
            {
                _Header_In_Connector = value;
            }

        }
        public Point Header_Out_Connector
        {
            get
            {
                return _Header_Out_Connector;
            }
            set
            {
                _Header_Out_Connector = value;
            }

        }
        /// <summary>
        /// Paints the header, the optional corner image and the caption above the card, then places
        /// the header connectors. The early return when img is null also skips the caption and
        /// leaves the header connectors unchanged.
        /// </summary>
        private void DrawHeader(Graphics gr, string text, Image img, string caption, Image captionImage)
        {
            

              _Bound = nmGDIPlusHelper.CreateRect(_x, _y, placement_width, header_height_pixel);
              using (Pen p_head = new Pen(new SolidBrush(nmSharedConst.lornetroColor.TransitionTriangle), (_focusedElem == 0) ? (float)2 : 1))
              using (SolidBrush sb_header_active = new SolidBrush(nmSharedConst.lornetroColor.BackModelGridHeaderActive))
              using (SolidBrush sb_header_inactive = new SolidBrush(nmSharedConst.lornetroColor.BackModelGridHeaderInactive))
              using (SolidBrush sb_header_inactive_1 = new SolidBrush(Color.White))
              {
                  // Any selection, including a row, switches the header to the active fill.
                  if (_selectedElem != -1)
                      gr.FillPath(sb_header_active, _Bound);
                  else
                      gr.FillPath(sb_header_inactive, _Bound);
                  gr.DrawPath(p_head, _Bound);
                  // The text box leaves out the 2-node button area on the right, so the centred
                  // name does not run under the menu lines.
                  RectangleF R1 = new RectangleF(_x, _y, placement_width - draw_settings.pixel_per_grid_node * 2, header_height_pixel);
                  StringFormat sf = new StringFormat();
                  sf.Alignment = StringAlignment.Center;
                  sf.LineAlignment = StringAlignment.Center;

                  gr.DrawString(text, nmSharedConst.lornetroFonts.ModelGridHeader, sb_header_inactive_1, R1, sf);

                  //рисую кнопку меню заголовка
                  using (Pen p_header = new Pen(sb_header_inactive_1, (float)2.0))
                  {
                      // Three white lines at 35%, 50% and 65% of the header height form the menu
                      // icon whose hit area is _HeaderButtonRect.
                      gr.DrawLine(p_header, _x + placement_width - draw_settings.pixel_per_grid_node * 2, _y + header_height_pixel * 0.35f,
                                  _x + placement_width - 3, _y + header_height_pixel * 0.35f);

                      gr.DrawLine(p_header, _x + placement_width - draw_settings.pixel_per_grid_node * 2, _y + header_height_pixel * 0.5f,
                                 _x + placement_width - 3, _y + header_height_pixel * 0.5f);

                      gr.DrawLine(p_header, _x + placement_width - draw_settings.pixel_per_grid_node * 2, _y + header_height_pixel * 0.65f,
                                  _x + placement_width - 3, _y + header_height_pixel * 0.65f);

                  }
                  if (img == null)
                      return;
                  int x;
                  int y;
                  // The image is centred on the card's top-left corner, so it overhangs the card
                  // by half its size up and to the left.
                  x = _x - img.Width / 2;
                  y = _y - img.Height / 2;
                  _Bound = nmGDIPlusHelper.CreateRect(x, y, img.Width, img.Height);

                  gr.DrawImage(img, x, y, img.Width, img.Height);
                  
                  //рисуем название модели
                  if(!String.IsNullOrEmpty(caption))
                  {
                      Font f=nmSharedConst.lornetroFonts.ModelGridMainCaption;
                      SizeF caption_size=gr.MeasureString(caption,f);
                      SizeF image_size = new SizeF(caption_size.Height,caption_size.Height);//высота изображения всегда равна высоте строки заголовка модели
                      int inner_space = 2;
                      int outer_space = 2;
                      if(captionImage==null)
                      {
                          inner_space = 0;
                          image_size = new SizeF(0, 0);
                      }
                      // Caption layout example: a 60x14 text with an image gives a 14x14 image
                      // plus 2 px spacing, so 76 px in total. That block is centred over the card
                      // and placed 2+14 px above its top edge.
                      SizeF total_size = new SizeF(image_size.Width + inner_space + caption_size.Width, caption_size.Height);//общий размер с учетом  всего

                      PointF pt_total = new PointF(_x + (placement_width - total_size.Width) / 2,_y-outer_space-total_size.Height);//левый верхний путь надписи модели

                      RectangleF total_rect = new RectangleF(pt_total, total_size);
                      if (captionImage != null)
                      {

                          gr.DrawImage(captionImage, total_rect.X, total_rect.Y, image_size.Width, image_size.Height);
                      }
                      RectangleF caption_rect = new RectangleF(pt_total.X + image_size.Width + inner_space, pt_total.Y, caption_size.Width, caption_size.Height);
                      using (SolidBrush elem_brush = new SolidBrush(Color.Brown))
                          gr.DrawString(caption, f, elem_brush, caption_rect);

                  }
                  
              }

             Point node_pos = NodeCoorPosition();
             // Integer division makes header_node_height/2 equal 1, so the header connectors sit
             // one node below the card's top in node units.
             int pos_Y = node_pos.Y+ header_node_height / 2;
             // Connectors sit one node outside the card on each side, to the left of the first
             // node and just past the right edge.
             int node_X_first = node_pos.X-1;
             int node_X_second = node_pos.X + draw_settings.Instance.element_max__node_width + 1;
            _Header_In_Connector.X = draw_settings.Instance.GetPixelFromNodeX(node_X_first);
            _Header_In_Connector.Y = draw_settings.Instance.GetPixelFromNodeY(pos_Y) + (_IsAlgorithmMode? 0:(Position.X*_magic));
            _Header_Out_Connector.X = draw_settings.Instance.GetPixelFromNodeX(node_X_second);
            _Header_Out_Connector.Y = draw_settings.Instance.GetPixelFromNodeY(pos_Y) + (_IsAlgorithmMode ? 0 : (Position.X * _magic));
        }

        
        /// <summary>
        /// pos is 1-based on entry and is made zero-based at once, and this zero-based value
        /// indexes the per-row lists. Draw must have filled those lists to three entries first.
        /// </summary>
        void DrawComponent(Graphics gr,int pos,string text,bool bDrawTreangle=false)
        {
            pos--;
            int X = _x;
            int Y = _y + pos * component_height_pixel + header_height_pixel;
            System.Drawing.Drawing2D.GraphicsPath rect = nmGDIPlusHelper.CreateRect(X, Y, placement_width, component_height_pixel);
            if (_selectedElem == pos + 1)
            {
                // Odd zero-based rows get the lighter blue and even rows the darker one; both
                // branches use the same pair.
                gr.FillPath(new SolidBrush((pos % 2 != 0) ? Color.FromArgb(237, 242, 248) : Color.FromArgb(226, 234, 245)), rect);
            }
            else
            {
                gr.FillPath(new SolidBrush((pos % 2 != 0) ? Color.FromArgb(237, 242, 248) : Color.FromArgb(226, 234, 245)), rect);
            }
            Pen p=new Pen(new SolidBrush(nmSharedConst.lornetroColor.TransitionTriangle), (float)((_focusedElem == pos + 1) ? 2 : 1));
            gr.DrawPath(p, rect);
            RectangleF R1 = new RectangleF(X, Y, placement_width, component_height_pixel);
            StringFormat sf = new StringFormat();
            sf.Alignment =  StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center ;
            gr.DrawString(text, nmSharedConst.lornetroFonts.ModelGridRow, new SolidBrush(nmSharedConst.lornetroColor.Black), R1, sf);
            if (bDrawTreangle)
            {
                // The optional triangle marks the bottom-right corner of the row and turns a
                // darker grey while the row is focused.
                System.Drawing.Drawing2D.GraphicsPath treangle = nmGDIPlusHelper.CreateTriangle(new Point(X + placement_width - 5, Y + component_height_pixel - 5), 10, 10, 10);
                if (_focusedElem == pos + 1)
                    gr.FillPath(new SolidBrush(Color.FromArgb(127, 127, 127)), treangle);
                else
                    gr.FillPath(new SolidBrush(Color.DarkGray), treangle);
            }

            //нарисовать значок warning/error
            List<lornetroDiagnostics.Message> list=lornetroDiagnostics.GetMessagesByModelID(HostModel.ID, this._pos_to_cat[pos]);
            if (list.Count>0)
            {

                bool IsError = false;
                StringBuilder str = new StringBuilder();
                // For every message a heading line and the message text are appended. A single Err
                // message is enough to choose the error icon over the warning icon.
                foreach (lornetroDiagnostics.Message msg in list)
                {
                    str.AppendLine("Предупреждения:");                   
                    str.AppendLine(msg.Text);
                    if (msg.Type == lornetroDiagnostics.Message.Types.Err)
                        IsError = true;
                }
                Image im = (IsError)? Properties.Resources.err: Properties.Resources.wrng;
                // The icon is placed at the bottom-right, 3 px above the row bottom. It shifts 15
                // px left of the edge when a triangle is drawn and 5 px otherwise, so the two do
                // not overlap.
                Point imgPt = new Point(X + placement_width - (bDrawTreangle ? 15 : 5)-im.Width, Y + component_height_pixel - 3 - im.Height);
                gr.DrawImage(im, imgPt.X, imgPt.Y, im.Width, im.Height);
                // The text and rectangle kept here are what GetToolTip returns and tests, so a
                // point over the icon shows the row's messages.
                _lastMessage[pos]=str.ToString();
                _lastMsgRect[pos]=new Rectangle(imgPt, im.Size);

            }
            else
            {
                // Clearing the entry when there are no messages stops an old tooltip from staying
                // on an empty area.
                _lastMessage[pos] = "";
                _lastMsgRect[pos] = Rectangle.Empty;
            }
        }
        /// <summary>
        /// Draws the row, then writes its left and right connector points into the caller's fields
        /// through ref. The result is the row's vertical middle in nodes: for row 2, pos becomes 1,
        /// giving nodeY + 1*2 + 3 + 1 = nodeY + 6.
        /// </summary>
        void DrawComponent(Graphics gr, int pos, string text, ref Point in_connector, ref Point out_connector)
        {
            DrawComponent(gr, pos, text);
            pos--;
            Point node_pos = NodeCoorPosition();
            int pos_Y = node_pos.Y + pos * component_node_height + header_node_height + component_node_height / 2;
            int node_X_first = node_pos.X-1;
            int node_X_second = node_pos.X + draw_settings.Instance.element_max__node_width + 1;
            in_connector.X = draw_settings.Instance.GetPixelFromNodeX(node_X_first);
            in_connector.Y = draw_settings.Instance.GetPixelFromNodeY(pos_Y) + (_IsAlgorithmMode ? 0 : Position.X * _magic);
            out_connector.X = draw_settings.Instance.GetPixelFromNodeX(node_X_second);
            out_connector.Y = draw_settings.Instance.GetPixelFromNodeY(pos_Y) + (_IsAlgorithmMode ? 0 : Position.X * _magic);

            // Algorithm mode computes the connectors but draws no arrow triangles at them.
            if (_IsAlgorithmMode)
                return;
            System.Drawing.Drawing2D.GraphicsPath treangle_left = nmGDIPlusHelper.CreateTriangle(in_connector,0,-10,10);
            
            using (Pen p = new Pen(new SolidBrush(nmSharedConst.lornetroColor.TransitionTriangle)))
            {
                gr.DrawPath(p, treangle_left);
                System.Drawing.Drawing2D.GraphicsPath treangle_right = nmGDIPlusHelper.CreateTriangle(out_connector, 8, 8, 10);
                gr.DrawPath(p, treangle_right);
            }

        }

        public void Draw(Graphics gr)
        {
            // Fills and outlines the whole card before the header and rows so that they paint on
            // top.
            Rectangle R = new Rectangle(_x, _y, placement_width, placement_height);
            _Bound = nmGDIPlusHelper.CreateRect(R);
            gr.FillPath(new SolidBrush(Color.FromArgb(238, 245, 251)), _Bound);
            Pen p = new Pen(new SolidBrush(nmSharedConst.lornetroColor.TransitionTriangle), 1);
            gr.DrawPath(p, _Bound);
            DrawHeader(gr, HostModel.Name,_image,_caption,_captionImage);
            string component1 = nmMUISupport.cs_nmProjSettings_nmDrawModel_Settins_Name_Project;
            // Model types are checked in order, so a later match overrides an earlier one; with no
            // match the project label stays.
            if (HostModel.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel || HostModel.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
            {
                component1 = nmMUISupport.cs_nmProjSettings_nmDrawModel_Settins_Name_Script;
            }
            if (HostModel.ModelTypeGuid == nmModelTypeGuides.bashModel)
            {
                component1 = nmMUISupport.cs_nmProjSettings_nmDrawModel_Settins_Name_Scripts;
            }
            if (HostModel.ModelTypeGuid == nmModelTypeGuides.standartModel)
            {
                component1 = nmMUISupport.cs_nmProjSettings_nmDrawModel_Settins_Name_Settings;
            }
            if (HostModel.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
            {
                component1 = nmMUISupport.cs_nmProjSettings_nmDrawModel_Settins_Name_Excel;
            }
            // The lists must hold exactly three entries before the rows are drawn, because
            // DrawComponent writes and reads them by zero-based row index.
            _pos_to_cat.Clear();
            _pos_to_cat.Add( lornetroDiagnostics.Message.Categories.ProjectSettings);
            _pos_to_cat.Add(lornetroDiagnostics.Message.Categories.Files);
            _pos_to_cat.Add(lornetroDiagnostics.Message.Categories.Parameter);
            _lastMessage.Clear();
            _lastMessage.Add("");
            _lastMessage.Add("");
            _lastMessage.Add("");
            _lastMsgRect = new List<Rectangle>();
            _lastMsgRect.Add(Rectangle.Empty);
            _lastMsgRect.Add(Rectangle.Empty);
            _lastMsgRect.Add(Rectangle.Empty);
            // Only row 1 gets the corner triangle and has no connectors; rows 2 and 3 update the
            // file and parameter connectors read by the public properties.
            DrawComponent(gr, 1, component1,true);
            DrawComponent(gr, 2, nmMUISupport.cs_nmProjSettings_nmDrawModel_DrowComponent_Files, ref _File_In_Connector, ref _File_Out_Connector);
            DrawComponent(gr, 3, nmMUISupport.cs_nmProjSettings_nmDrawModel_DrowComponent_Parameters, ref _Param_In_Connector, ref _Param_Out_Connector);
        }

        public Rectangle Bound
        {
            get
            {
                // Built from the pixel origin set by Position rather than from _Bound, which
                // DrawHeader may have left as the image rectangle.
                return new Rectangle(_x, _y, placement_width, placement_height);
            }
        }
        public void ClearFocus()
        {
            _focusedElem = -1;
        }
        public void ClearSelect()
        {
            _selectedElem = -1;
        }
        /// <summary>
        /// Tests header then rows and keeps the last hit; with the non-overlapping rectangles at
        /// most one matches, and a miss leaves -1.
        /// </summary>
        public void SetFocus(int x, int y)
        {
            _focusedElem = -1;
            if (_headerRect.Contains(x, y))
                _focusedElem = 0;
            if (_elem1Rect.Contains(x, y))
                _focusedElem = 1;
            if (_elem2Rect.Contains(x, y))
                _focusedElem = 2;
            if (_elem3Rect.Contains(x, y))
                _focusedElem = 3;
        }
        public bool IsMenuClick(int x, int y)
        {

            return _HeaderButtonRect.Contains(x, y);
        }
        /// <summary>
        /// A click on row 1 counts only when the point is not on its warning icon, so clicking the
        /// icon does not trigger the row action.
        /// </summary>
        public bool IsElemClick(int elem, int x, int y)
        {
            if (_elem1Rect.Contains(x, y) && elem == 1&&String.IsNullOrEmpty(GetToolTip(x,y)))
                return true;
            if (_elem2Rect.Contains(x, y) && elem == 2)
               return true;
            if (_elem3Rect.Contains(x, y) && elem == 3)
                return true;

            return false;
        }
        /// <summary>
        /// Relies on the lists filled by the last Draw; before any Draw they are empty and the
        /// index access would fail. Returns an empty string when the point is outside every icon.
        /// </summary>
        public string GetToolTip(int x, int y)
        {
            if(_elem1Rect.Contains(x, y))
            {
                if (_lastMsgRect[0].Contains(x, y))
                {
                    return _lastMessage[0];
                }
            }
            if(_elem2Rect.Contains(x, y))
            {
                if (_lastMsgRect[1].Contains(x, y))
                {
                    return _lastMessage[1];
                }
            }
            if (_elem3Rect.Contains(x, y))
            {
                if (_lastMsgRect[2].Contains(x, y))
                {
                    return _lastMessage[2];
                }
            }

            return "";
        }
        public void Select(int x, int y)
        {
            _selectedElem = -1;
            if (_headerRect.Contains(x, y))
                _selectedElem = 0;
            if (_elem1Rect.Contains(x, y))
                _selectedElem = 1;
            if (_elem2Rect.Contains(x, y))
                _selectedElem = 2;
            if (_elem3Rect.Contains(x, y))
                _selectedElem = 3;
        }
        /// <summary>
        /// Selects the header, so IsSelected becomes true and the header is drawn with the active
        /// fill.
        /// </summary>
        public void Select()
        {
            _selectedElem = 0;
        }
    }
}
