// Index into the camera position arrays of CSInterfaceAsnRoleInfo.
public enum Cameramode
{
    MIN = 0,
    MAX = 1,
}
