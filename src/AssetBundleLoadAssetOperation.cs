/*
 * Defines an asset-load operation that hands back its result through GetAsset<T>, and a simulation
 * variant that wraps an object already loaded. The simulation is complete from construction:
 * IsDone is always true, so MoveNext ends at once, and GetAsset yields null if the object is not a
 * T.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 资源加载操作 ( 模拟) 
/// </summary>
public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

/// <summary>
/// 这个主要是编辑器下提高模拟效率， 实际上和真正去加载AB包没太大区别
/// </summary>
public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
    Object m_SimulatedObject;

    public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
    {
        m_SimulatedObject = simulatedObject;
    }

    public override T GetAsset<T>()
    {
        return m_SimulatedObject as T;
    }

    public override bool Update()
    {
        return false;
    }

    public override bool IsDone()
    {
        return true;
    }
}
