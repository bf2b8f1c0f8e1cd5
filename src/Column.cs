/*
 * A row and line grid coordinate compared by value; List<Column>.Contains uses this Equals.
 */
using System;
public class Column : IEquatable<Column> {
    public int row;
    public int line;

    public Column(int r, int l)
    {
        row = r;
        line = l;
    }

    public bool Equals(Column other)
    {
        if (other == null)
        {
            return false;
        }
        return row == other.row && line == other.line;
    }
}
