// Stand-in for Unity's UI namespace, which SceneLoad names but does not use.
namespace UnityEngine.UI
{
}
