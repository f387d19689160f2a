// Animation lists of CSFacePanel: face expressions, face effects and body actions.
public enum Anima_Type
{
	FaceNormal,
	FaceEffect,
	CharAction,
}
