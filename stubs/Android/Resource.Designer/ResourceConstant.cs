// Stand-in for _Microsoft.Android.Resource.Designer.ResourceConstant (the resource designer assembly
// that the Android build generates from the app's resources): the app's code names no resource
// id, so it holds none.
namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
    }
}
