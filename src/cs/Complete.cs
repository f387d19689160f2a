// Which tables the editor found: CSEditorParseInfo sets them, CSEditorManager checks them before it shows the avatar.
public class Complete
{
    public bool equip_info;
    public bool AvatarModule;

    public void init()
    {
        equip_info = false;
        AvatarModule = false;
    }
}
