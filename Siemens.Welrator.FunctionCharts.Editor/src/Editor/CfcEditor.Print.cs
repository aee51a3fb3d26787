/*
 * Renders the chart for documentation output, one image per page of its page grid, each sized to
 * the print area and added under a subsection with the given caption.
 */
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Printing.Client;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Welrator.FunctionCharts.Printing;

namespace Siemens.Welrator.FunctionCharts.Editor
{
   internal partial class CfcEditor
   {
      /// <summary>
      /// Prints the chart page by page, row by row: each page is drawn into an image fragment of the
      /// print area under its own subsection, its neighbours named; the overflow margins follow.
      /// </summary>
      public override void Print( IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption )
      {
         // GetPrintRect receives the page size by ref and also reports whether the pages are
         // rotated.
         SizeF clientSize = new SizeF( LogObject.PageWidth, LogObject.PageHeight );
         bool rotate;
         Rectangle printRect = GetPrintRect( contentDocument, ref clientSize, out rotate );

         int pageNumber = 1;
         for ( int y = 0; y < LogObject.Rows; y++ )
         {
            // Pages are numbered row by row: with 3 columns, row 1 column 0 is page 4.
            for ( int x = 0; x < LogObject.Columns; x++, pageNumber++ )
            {
               ImageFragment imageFragment = new ImageFragment();
               SetFragmentNeighbours( x, y, pageNumber, ref imageFragment, rotate );
               // The bitmap is kept at least 1 by 1, since a Bitmap cannot have zero width or
               // height.
               Bitmap image = new Bitmap( System.Math.Max( 1, printRect.Width ), System.Math.Max( 1, printRect.Height ) );
               using ( Graphics graphics = Graphics.FromImage( image ) )
               {
                  DrawToBitmap( graphics, pageNumber, printRect, rotate );
               }
               imageFragment.Image = image;

               // Page breaks go between pages only, never before the first.
               if ( pageNumber > 1 )
               {
                  ESPPrintManagerBase.PageBreak( contentDocument );
               }
               contentDocument.AddClientContentItem( new ClientSubsection( caption ) );
               contentDocument.AddClientContentItem( imageFragment );
            }
         }
         // Overflow margins follow all pages, at the print width.
         PrintOverflowMargins( caption, contentDocument, eventLogger, printRect.Width );
      }
   }
}
