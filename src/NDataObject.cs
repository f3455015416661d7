using System;
using System.Collections.Generic;
using hs.framework.data;

/// <summary>
/// One field of a packet: its wire type, name, length (element count for ARRAY) and element class.
/// </summary>
public class DataTypeDefine
{
    public const int BYTE = 1;
    public const int INT = 3;
    public const int STRING = 8;
    public const int ARRAY = 9;

    public int type;
    public string name;
    public int length;
    public Type clazz;
    public object param;

    public DataTypeDefine(int type, string name, int length, Type clazz = null, object param = null)
    {
        this.type = type;
        this.name = name;
        this.length = length;
        this.clazz = clazz;
        this.param = param;
    }
}

/// <summary>
/// A packet: named values (DependencyObject) plus the field definitions its constructor lists.
/// Every packet passes null for objectSrc; the values come through the properties.
/// </summary>
public class NDataObject : DependencyObject
{
    public List<DataTypeDefine> structDefine = new List<DataTypeDefine>();

    public NDataObject(object objectSrc)
    {
    }
}
