// When CSEffect_Destroy removes its effect.
public enum EffectDestroy
{
    ChildCountZero,
    UseTrailRenderer,
}
