using System;
using System.Collections.Generic;

namespace Infra.Helper.Common
{
    /// <summary>
    /// Collection of entities; cached, and written with BinaryFormatter and XmlSerializer
    /// </summary>
    [Serializable]
    public class EntityCollection<T> : List<T>
    {
    }
}
