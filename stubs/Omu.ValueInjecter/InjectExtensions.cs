// Stand-in for ValueInjecter (Omu.ValueInjecter): the InjectFrom extension, copying the source's
// public readable properties onto the target's public writable properties of the same name and type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Omu.ValueInjecter
{
    public static class InjectExtensions
    {
        /// <summary>
        /// Copies every public instance property of <paramref name="source"/> whose name and type
        /// equal those of a public settable property of <paramref name="target"/>; returns target.
        /// </summary>
        public static object InjectFrom(this object target, object source)
        {
            if (target == null) throw new ArgumentNullException("target");
            if (source == null) return target;

            Dictionary<string, PropertyInfo> targetProps = new Dictionary<string, PropertyInfo>(StringComparer.Ordinal);
            foreach (PropertyInfo tp in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (tp.CanWrite && tp.GetSetMethod() != null && tp.GetIndexParameters().Length == 0
                    && !targetProps.ContainsKey(tp.Name))
                    targetProps.Add(tp.Name, tp);
            }

            foreach (PropertyInfo sp in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!sp.CanRead || sp.GetGetMethod() == null || sp.GetIndexParameters().Length != 0)
                    continue;
                PropertyInfo tp;
                if (!targetProps.TryGetValue(sp.Name, out tp) || tp.PropertyType != sp.PropertyType)
                    continue;
                tp.SetValue(target, sp.GetValue(source, null), null);
            }
            return target;
        }
    }
}
