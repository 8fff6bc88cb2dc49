/*
 * Clears every grid cell below the first row with redrawing suspended, then restores the previous
 * AutoRedraw setting and refreshes once.
 */
using System;
using System.Windows.Forms;
using FlexCell;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client.View
{
    public class CGridHelper
    {
        public static void ClearGrid(Grid AGrid)
        {
            bool Redraw = AGrid.AutoRedraw;
            AGrid.AutoRedraw = false;
            // The range runs from row 1 to the last row across all columns, so row 0 is left
            // untouched.
            Range rng = AGrid.Range(1, 0, AGrid.Rows - 1, AGrid.Cols - 1);
            if (rng != null)
            {
                rng.ClearAll();
            }
            AGrid.AutoRedraw = Redraw;
            AGrid.Refresh();
        }
    }

}
