/// <summary>
/// A level-load operation that is finished at once: IsDone is always true and Update does no work.
/// </summary>
public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{
    public AssetBundleLoadLevelSimulationOperation()
    {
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
