// Part lists of CharEditor that CSEquipPanel shows.
public enum Part_Type
{
    Head,
    Hair,
    Cloths,
    Shoes,
}
