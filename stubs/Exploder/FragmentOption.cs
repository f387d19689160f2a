// Stand-in for the Exploder plug-in (Exploder.FragmentOption): the fragment settings of ExploderObject.FragmentOptions.
namespace Exploder
{
    public class FragmentOption
    {
        public float MaxVelocity = 1000f;
    }
}
