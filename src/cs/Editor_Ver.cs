// Avatar table version of the editor (Old: AvatarModule, NewFace: AvatarModule_New); CSEditorManager cycles 0..1.
public enum Editor_Ver
{
    Old = 0,
    NewFace = 1,
}
