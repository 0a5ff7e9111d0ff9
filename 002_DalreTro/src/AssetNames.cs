/*
 * Field attribute holding either a folder path plus an optional type (empty when omitted) or a
 * fixed array of names; the array constructor leaves path and type null.
 */
using System;
using UnityEngine;

[AttributeUsage (AttributeTargets.Field , AllowMultiple = false , Inherited = true )]
public class AssetNames : PropertyAttribute
{
    public AssetNames(string path)
    {
        this.path = path;
        this.type = string.Empty;
    }

    public AssetNames(string path,string type)
    {
        this.path = path;
        this.type = type;
    }

    public AssetNames(string[] names)
    {
        this.names = names;
    }

    public string path;
    public string type;

    public string[] names;
}
