// Body animator of the editor: the index into CSEditorCharacter.m_AnimatorController; CSEditorUIInfo cycles 0..1.
public enum Editor_ActionType
{
    Old = 0,
    New = 1,
}
