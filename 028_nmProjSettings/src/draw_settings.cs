/*
 * Holds the layout settings for a diagram laid out on a grid of nodes, and uses them to size that
 * grid, mark element outlines for routing, and map coordinates. Element positions are in grid
 * cells; each cell is multiplied by an element span plus a gap to get nodes. Nodes become pixels
 * through pixel_per_grid_node and the placement origin. Pixels are mapped between world and screen
 * through rect_world and rect_screen, which must be set before the Real2Win and Win2Real
 * conversions are used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;



namespace nmProjSettings
{
    public class draw_settings
    {
        /// <summary>
        /// Node-to-pixel scale shared by every instance; GetPixelFromNodeX and GetPixelFromNodeY
        /// multiply by it.
        /// </summary>
        public static int pixel_per_grid_node = 13;
        public static int start_stop_max__node_width = 5;




        /// <summary>
        /// Created on first read of Instance and then shared, so settings changed through it are
        /// seen by every caller.
        /// </summary>
        private static draw_settings instance;

        public static draw_settings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new draw_settings();
                }
                return instance;
            }
        }

        public int element_max__node_width = 18;
        public int element_max__node_height = 9;

        public int nodes_to_outer_boundary = 5;
        public int nodes_between_elem_horisont = 10;
        public int nodes_between_elem_vert = 5;
        public int X_start_placement_coor;

        public int Y_start_placement_coor;

        /// <summary>
        /// Computed once when the instance is built (5 * 13 = 65), so later changes to the two
        /// static fields do not update it.
        /// </summary>
        public int start_stop_max__node_width_pixel = start_stop_max__node_width * pixel_per_grid_node;




        public RectangleF rect_screen;
        public RectangleF rect_world;

        /// <summary>
        /// Returns the size in nodes, or (0, 0) when there are no elements. Example with defaults:
        /// max X = 2 and max Y + X = 3 give width 2 * (18 + 10) + 18 = 74 and height 3 * (9 + 5) +
        /// 9 + 1 = 52.
        /// </summary>
        public Size GetGridDimensions(Dictionary<uint, IDrawElement>.ValueCollection values)
        {


            Size output = new Size(0, 0);

            int grid_width = -1;
            int grid_height = -1;

            foreach (IDrawElement operation in values)
            {

                if (operation.Position.X > grid_width)
                {
                    grid_width = operation.Position.X;
                }

                // Outside algorithm mode each column is drawn one element lower than the one to its
                // left (nmDrawModel.Position), so the height counts Y + X.
                int glob_grig_hight = operation.Position.Y + operation.Position.X;
                if (glob_grig_hight > grid_height)
                {
                    grid_height = glob_grig_hight;
                }

            }


            if (grid_height > -1 && grid_width > -1)
            {
                output.Width = grid_width * (this.element_max__node_width + this.nodes_between_elem_horisont) + this.element_max__node_width;
                output.Height = grid_height * (this.element_max__node_height + this.nodes_between_elem_vert) + this.element_max__node_height + 1;
            }

            return output;

        }
        /// <summary>
        /// Layout for algorithm mode, which has no per-column shift, so height uses Y alone. Width
        /// adds three horizontal gaps and two start/stop widths. Example: max X = 2 gives 56 + 30 +
        /// 10 = 96; max Y = 1 gives 14 + 9 = 23.
        /// </summary>
        public Size GetGridDimensionsAlg(Dictionary<uint, IDrawElementAlg>.ValueCollection values)
        {
            Size output = new Size(0, 0);

            int grid_width = -1;
            int grid_height = -1;

            foreach (IDrawElementAlg operation in values)
            {

                if (operation.Position.X > grid_width)
                {
                    grid_width = operation.Position.X;
                }

                int glob_grig_hight = operation.Position.Y;
                if (glob_grig_hight > grid_height)
                {
                    grid_height = glob_grig_hight;
                }

            }


            if (grid_height > -1 && grid_width > -1)
            {
                output.Width = grid_width * (this.element_max__node_width + this.nodes_between_elem_horisont)+ this.nodes_between_elem_horisont* 3 + draw_settings.start_stop_max__node_width* 2;
                output.Height = grid_height * (this.element_max__node_height + this.nodes_between_elem_vert) + this.element_max__node_height;
            }

            return output;

        }
        public int[,] GetObstacleMatrix(Dictionary<uint, IDrawElement>.ValueCollection values, int bound_offset = 1)
        {

            Size grid_dimensions = GetGridDimensions(values);

            // Indexed [x, y]. Padded on each side by the outer boundary and the offset, so the
            // offset outlines stay inside the array.
            int[,] map = new int[grid_dimensions.Width + 2 * this.nodes_to_outer_boundary + 2 * bound_offset, grid_dimensions.Height + 2 * this.nodes_to_outer_boundary + 2 * bound_offset];

            foreach (IDrawElement operation in values)
            {
                // Example: X = 0 gives left 5 and right 23; with the default offset of 1 the
                // outline runs from 4 to 24.
                int left = operation.Position.X * (this.element_max__node_width + this.nodes_between_elem_horisont) + this.nodes_to_outer_boundary;
                int right = left + this.element_max__node_width; ;

                int top = operation.Position.Y * (this.element_max__node_height + this.nodes_between_elem_vert) + this.nodes_to_outer_boundary;
                int down = top + this.element_max__node_height;



                left -= bound_offset;
                right += bound_offset;
                top -= bound_offset;
                down += bound_offset;

                // Only the rectangle's border is set to 1. Its interior stays 0, like every cell
                // no element touches.
                for (int x = left; x <= right; x++)
                {
                    map[x, top] = 1;
                    map[x, down] = 1;
                }

                for (int y = top; y <= down; y++)
                {
                    map[left, y] = 1;
                    map[right, y] = 1;
                }
            }

            return map;



        }


        public int GetPixelFromNodeX(int node_x)
        {
            // Subtracts the boundary margin, so node nodes_to_outer_boundary lands exactly on the
            // placement origin. With origin 100, node 5 gives 65 + 100 - 65 = 100.
            int p_start_x = this.nodes_to_outer_boundary * draw_settings.pixel_per_grid_node;
            int X = this.X_start_placement_coor - p_start_x;
            return node_x * draw_settings.pixel_per_grid_node + X;
        }


        public int GetPixelFromNodeY(int node_y)
        {
            int p_start_x = this.nodes_to_outer_boundary * draw_settings.pixel_per_grid_node;
            int Y = this.Y_start_placement_coor - p_start_x;
            return node_y * draw_settings.pixel_per_grid_node + Y;
        }


        /// <summary>
        /// Maps ax linearly from the range a1..b1 onto a2..b2 and does not clamp, so points outside
        /// the range extrapolate. Example: world 0..200 and screen 0..800 map ax = 50 to ratio
        /// 0.25, giving 200.
        /// </summary>
        public double Convert_coor(double a1, double b1, double a2, double b2, double ax)
        {
            double Lx = Math.Abs(a1 - b1);
            double Lx_i = ax - a1;
            double ration = 0;
            // A zero-length source range, such as an unset rectangle, becomes length 1 so the
            // division below cannot divide by zero.
            if (Lx == 0)
            {
                Lx = 1;
            }
            if (Lx_i == 0)
            {
                ration = 0;
            }
            else
            {
                ration = Lx_i / Lx;
            }


            return a2 + Math.Abs(a2 - b2) * (ration);


        }

        public int Real2WinX(int x)
        {
            // The cast to int truncates toward zero, so fractional screen positions are dropped.
            return (int)Convert_coor(rect_world.Left, rect_world.Right, rect_screen.Left, rect_screen.Right, x);
        }

        public int Real2WinY(int y)
        {
            return (int)Convert_coor(rect_world.Top, rect_world.Bottom, rect_screen.Top, rect_screen.Bottom, y);
        }

        /// <summary>
        /// Inverse of Real2WinX; it swaps the two ranges, so a round trip can be off by the
        /// truncated fraction.
        /// </summary>
        public int WinX2Real(int x)
        {
            return (int)Convert_coor(rect_screen.Left, rect_screen.Right, rect_world.Left, rect_world.Right, x);
        }
        public int WinY2Real(int y)
        {
            return (int)Convert_coor(rect_screen.Top, rect_screen.Bottom, rect_world.Top, rect_world.Bottom, y);

        }

    }

}
