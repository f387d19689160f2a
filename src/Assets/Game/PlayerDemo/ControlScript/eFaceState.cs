// Face shown when the role is touched (a CSFaceManager.ANIMATIONSTATE value).
public enum eFaceState
{
    Exp_Pf = (int)CSFaceManager.ANIMATIONSTATE.Emotion_happy,
}
