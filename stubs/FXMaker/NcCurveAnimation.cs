// Stand-in for the FXMaker plug-in (NcCurveAnimation): a curve animation of m_fDurationTime seconds; the curves themselves are not applied.
public class NcCurveAnimation : NcEffectAniBehaviour
{
    public float m_fDurationTime = 1f;

    protected override float AnimationLength
    {
        get { return m_fDurationTime; }
    }
}
