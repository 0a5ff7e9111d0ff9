/*
 * Field attribute storing a float min and max bound for a property drawer to read.
 */
using System;
using UnityEngine;

[AttributeUsage (AttributeTargets.Field , AllowMultiple = false , Inherited = true )]
public class DualRange : PropertyAttribute
{
    public DualRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float min;
    public float max;
}
