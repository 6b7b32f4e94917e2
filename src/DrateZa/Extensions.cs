/*
 * Provides helpers for rounding axis values and shifting times by a time-zone offset in hours.
 */
using iText.Layout;
using iText.Layout.Element;

namespace DrateZa;

public static class Extensions
{
    /// <summary>
    /// Finds the first power of ten not below |val|, truncates to a multiple of one twentieth of
    /// it, then optionally adds one step. For example, 137 gives power 1000, step 50, result 100,
    /// or 150 with ceil.
    /// </summary>
    public static double NiceNumber(double val, bool ceil = false)
    {
        if (val == 0)
            return val;
        var r = val;
        if (val < 0)
            r = -val;

        var power = 1.0;
        if (r > 1)
        {
            while (r / power > 1)
                power *= 10;
        }
        else
        {
            while (r / power < 1)
            {
                power /= 10;
            }
        }

        var of = power / 20;

        r = r - r % of;

        if (ceil)
            r += of;

        if (val < 0)
            r = -r;

        return r;
    }

    /// <summary>
    /// Subtracts the offset, turning a local time into UTC; the next method adds it back.
    /// </summary>
    public static DateTime FromTimeZoneOffsetHours(this DateTime date, double hours) => date.AddHours(-hours);

    public static DateTime ToTimeZoneOffsetHours(this DateTime date, double hours) => date.AddHours(hours);
}
