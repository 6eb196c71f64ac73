/*
 * Fills a subclass's properties from a header-to-cell dictionary by reflection. Load passes each
 * pair to SetField, which looks up a public or non-public instance property with exactly the
 * header's name and converts the text to that property's type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public class CSV2ClassBase
{
    public CSV2ClassBase()
    {
    }

    public void Load(Dictionary<string, string> param)
    {

        foreach (string key in param.Keys)
        {
            this.SetField(key, param[key]);
        }
    }

    void SetField(string key, string value)
    {

        PropertyInfo info = this.GetType().GetProperty(key, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

        // Keys with no matching property are ignored, and so are properties of any type other than
        // int, string, double, float and long.
        if (info == null)
        {
            return;
        }
        // An empty or null cell gives the type's zero value or an empty string, while text that
        // does not parse throws a FormatException that propagates out of Load.
        bool valueExist = !string.IsNullOrEmpty(value);

        if (info.PropertyType == typeof(System.Int32))
        {
            info.SetValue(this, valueExist ? int.Parse(value) : 0, null);
        }
        else if (info.PropertyType == typeof(System.String))
        {
            info.SetValue(this, valueExist ? value : string.Empty, null);
        }
        else if (info.PropertyType == typeof(System.Double))
        {
            // Tables write decimals with a dot, whatever the device's culture.
            info.SetValue(this, valueExist ? double.Parse(value, CultureInfo.InvariantCulture) : 0.0d, null);
        }
        else if (info.PropertyType == typeof(System.Single))
        {
            info.SetValue(this, valueExist ? float.Parse(value, CultureInfo.InvariantCulture) : 0.0f, null);
        }
        else if (info.PropertyType == typeof(System.Int64))
        {
            info.SetValue(this, valueExist ? long.Parse(value) : 0L, null);
        }

    }
}
