// Stand-in for Prime31's helpers (Prime31.Utils): logs an object, item by item for a list.
using System.Collections;
using UnityEngine;

namespace Prime31
{
    public class Utils
    {
        public static void logObject(object obj)
        {
            IEnumerable items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Debug.Log(obj);
                return;
            }
            foreach (object item in items)
            {
                Debug.Log(item);
            }
        }
    }
}
