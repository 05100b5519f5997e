using System.Collections;
using UnityEngine;

/// <summary>
/// 异步加载操作
/// </summary>
public abstract class AssetBundleLoadOperation : IEnumerator
{
    /// <summary>
    /// 异步加载过程
    /// </summary>
    /// <returns></returns>
    public abstract bool Update();

    /// <summary>
    /// 是否完成
    /// </summary>
    /// <returns></returns>
    public abstract bool IsDone();

    public object Current
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Lets the operation be yielded in a coroutine, which keeps waiting while IsDone is false.
    /// </summary>
    public bool MoveNext()
    {
        return !IsDone();
    }

    public void Reset()
    {
        
    }
}
