// What the fight camera is doing (CSCameraState).
public enum CAMERA_STATE
{
    NOTHING,
    SHAKE,
    ZOOM,
    LASTATK,
}
