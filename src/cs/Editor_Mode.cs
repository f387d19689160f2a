// Editor modes: indexes into CSEditorUIInfo.m_ModeObject (also saved as PlayerPrefs "Mode"); none is named by the code.
public enum Editor_Mode
{
}
