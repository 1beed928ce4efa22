using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    /// <summary>
    /// 資料更新資料存取元件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDataUpdate<T>
    {
        object UpDate(T objBO);
    }
}
