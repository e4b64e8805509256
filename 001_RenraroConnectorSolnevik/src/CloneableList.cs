/*
 * A list whose Clone builds a new list from each item's own Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    // docs: https://stackoverflow.com/questions/222598/how-do-i-clone-a-generic-listt
    public class CloneableList<T> : List<T>, ICloneable<CloneableList<T>>, ICloneable where T : ICloneable
    {
        public CloneableList<T> Clone()
        {
            var newList = new CloneableList<T>();
            // Each item is cloned and cast back to T, and source order is kept.
            newList.AddRange(from item in this select (T)item.Clone());
            return newList;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
