using NPOI.SS.UserModel;
using System;
using System.Globalization;

namespace medicine.Resources
{
    public static class Excel
    {
        /// <summary>
        /// Writes a value by its type: null leaves the cell blank, numbers become numeric cells,
        /// bool a boolean cell, DateTime a date value, anything else its text.
        /// </summary>
        public static void setCellValue(this ICell cell, object value)
        {
            switch (value)
            {
                case null:
                    break;
                case bool b:
                    cell.SetCellValue(b);
                    break;
                case DateTime d:
                    cell.SetCellValue(d);
                    break;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case float _: case double _: case decimal _:
                    cell.SetCellValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }

        /// <summary>
        /// Column of the cell whose text equals key, -1 if none.
        /// </summary>
        public static int getIndex(IRow row, string key)
        {
            if (row == null) return -1;
            foreach (var cell in row.Cells)
            {
                if (getCellString(row, cell.ColumnIndex) == key) return cell.ColumnIndex;
            }
            return -1;
        }

        /// <summary>
        /// The number in the cell (numeric text parses), 0 for a missing row, cell or column.
        /// </summary>
        public static double getCellNumber(IRow row, int column)
        {
            if (row == null || column < 0) return 0;
            ICell cell = row.GetCell(column);
            if (cell == null) return 0;
            if (cell.CellType == CellType.Numeric) return cell.NumericCellValue;
            double.TryParse(getCellString(row, column), NumberStyles.Any, CultureInfo.InvariantCulture, out double number);
            return number;
        }

        /// <summary>
        /// The cell's text (a number as its text), null when missing or blank.
        /// </summary>
        public static string getCellString(IRow row, int column)
        {
            if (row == null || column < 0) return null;
            ICell cell = row.GetCell(column);
            if (cell == null) return null;
            string text;
            switch (cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType)
            {
                case CellType.Numeric:
                    text = cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                    break;
                case CellType.Boolean:
                    text = cell.BooleanCellValue.ToString();
                    break;
                case CellType.String:
                    text = cell.StringCellValue;
                    break;
                default:
                    text = null;
                    break;
            }
            return string.IsNullOrEmpty(text) ? null : text;
        }
    }
}
