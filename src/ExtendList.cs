/*
 * A List whose ToArray is a property that returns a new array copy.
 */
using System.Collections.Generic;

public class ExtendList<T> : List<T>
{
    public new T[] ToArray
    {
        get { return base.ToArray(); }
    }
}
