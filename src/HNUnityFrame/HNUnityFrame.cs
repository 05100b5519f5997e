// The HN Unity framework's namespace, which ForestPartyGame/ChaoDuan.cs imports; no type of it is
// used in this project.
namespace HNUnityFrame
{
}
