// Stand-in for the DG.Tweening plug-in: the scripts name its namespace and use nothing of it.
namespace DG.Tweening
{
}
