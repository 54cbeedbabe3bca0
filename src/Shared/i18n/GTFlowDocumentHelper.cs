using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Shared.i18n
{
    /// <summary>
    /// Builds the parts of the project information documents: headings that navigation can jump
    /// to (by their name), and the cells of two-column tables.
    /// </summary>
    public static class GTFlowDocumentHelper
    {
        /// <summary>
        /// WPF uses the first of these families that is installed.
        /// </summary>
        private static readonly FontFamily CommandFont = new FontFamily("Consolas, Courier New");

        public static Block H1(string text, string anchor, bool breakPageBefore) => Heading(text, anchor, breakPageBefore, 22);

        public static Block H2(string text, string anchor, bool breakPageBefore) => Heading(text, anchor, breakPageBefore, 18);

        public static Block H3(string text) => new Paragraph(new Run(text ?? string.Empty))
        {
            FontSize = 15,
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 10, 0, 4)
        };

        /// <summary>
        /// Star widths 1 and 2 split the width one third to two thirds, e.g. 200 and 400 of 600
        /// units for names and values.
        /// </summary>
        public static Table TableTwoColumns()
        {
            var table = new Table { CellSpacing = 0 };
            table.Columns.Add(new TableColumn { Width = new GridLength(1, GridUnitType.Star) });
            table.Columns.Add(new TableColumn { Width = new GridLength(2, GridUnitType.Star) });
            return table;
        }

        public static TableCell TableCell(string text, TextAlignment alignment, FontWeight? weight)
        {
            var paragraph = new Paragraph(new Run(text ?? string.Empty)) { TextAlignment = alignment };
            // Without a weight the cell keeps the one it inherits from the table or document.
            if (weight.HasValue)
            {
                paragraph.FontWeight = weight.Value;
            }

            return new TableCell(paragraph) { Padding = new Thickness(2) };
        }

        /// <summary>
        /// A cell for names and values of environment variables, in a fixed-width font.
        /// </summary>
        public static TableCell TableCellCmd(string text, TextAlignment alignment = TextAlignment.Left, FontWeight? weight = null)
        {
            var cell = TableCell(text, alignment, weight);
            cell.FontFamily = CommandFont;
            return cell;
        }

        public static TableCell ColHeaderCell(string text)
        {
            var cell = TableCell(text, TextAlignment.Left, FontWeights.Bold);
            cell.BorderBrush = Brushes.Gray;
            // Only a bottom rule of 1 unit under the header text.
            cell.BorderThickness = new Thickness(0, 0, 0, 1);
            return cell;
        }

        /// <summary>
        /// The anchor becomes the paragraph's Name, so it must be a valid XAML name (letters,
        /// digits, underscores, not starting with a digit), or setting it throws.
        /// </summary>
        private static Block Heading(string text, string anchor, bool breakPageBefore, double size) => new Paragraph(new Run(text ?? string.Empty))
        {
            Name = anchor,
            FontSize = size,
            FontWeight = FontWeights.Bold,
            BreakPageBefore = breakPageBefore,
            Margin = new Thickness(0, 14, 0, 6)
        };
    }
}
