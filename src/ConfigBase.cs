/*
 * Base type for every config table. Load fills a table from a parsed XML element, and the helpers
 * parse numbers leniently.
 */
using UnityEngine;
using System.Security;

public abstract class ConfigBase
{
    public abstract bool Load(SecurityElement element);

    /// <summary>
    /// Returns 0 and logs a warning instead of throwing when str is not an integer.
    /// </summary>
    protected int intParse(string str)
    {
        int ret = 0;
        if (!int.TryParse(str, out ret))
        {
            Debug.LogWarning("int parse error");
        }
        return ret;
    }
    /// <summary>
    /// Uses the invariant culture with thousands separators, so "1,234.5" gives 1234.5. Bad input
    /// gives 0.
    /// </summary>
    protected float floatParse(string str)
    {
        float ret = 0;
        if (!float.TryParse(str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out ret))
        {
            Debug.LogWarning("int parse error");
        }
        return ret;
    }
}
