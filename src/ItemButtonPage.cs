using System;

// One page tab of the item list: its title, what a click does, and whether it is the page shown.
public class ItemButtonPage
{
    public string m_name;
    public Action m_event;
    public bool m_use;
}
