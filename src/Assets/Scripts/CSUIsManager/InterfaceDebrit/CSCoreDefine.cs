// Camera takes of CSTakeCamera.TakeCameraTo (index into m_cameraTakes; 2 is the character in the middle).
public static class CSCoreDefine
{
    public static class TakeCameraScenario
    {
        public const int FromOtherToCharacterMiddle = 2;
    }
}
