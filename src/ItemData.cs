/*
 * Builds a display item from its config row, with two special kinds selected by nType. Kind 0
 * swaps in the resource box and fills its description with a map area name. Kind 1 swaps in the
 * gift box and uses a caller-given name. Both special kinds store the negated logicID, while
 * ordinary items use the type ID as their logic ID.
 */
using System;

public class ItemData
{
    public enum EType
    {
        Drug = 1,
        Parts = 2,
        HandBook = 3,
        Clue = 4,
        Other = 5,
    }

    public int LogicID;
    public int TypeID;
    public int Count;

    public ItemData(int typeID, int logicID = (int)EItem.Random, int param = 0, byte nType = byte.MaxValue, string szName = "")
    {
        if (nType == 0)
            typeID = PlayerData.Instance.DataReadOnly.ResourceBoxID;
        else if (nType == 1)
            typeID = PlayerData.Instance.DataReadOnly.GiftBoxID;
        TypeID = typeID;
        ItemConfig.ItemObject item = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(typeID);
        // With no config row only TypeID is set; Icon, Name, Desc and Price keep their defaults
        // and LogicID stays 0.
        if (item != null)
        {
            Icon = item.Icon;
            if (nType == 0)
            {
                Name = item.Name;
                string name = string.Empty;
                MapAreaConfig.MapAreaObject mapItem = Globals.MDataTableManager.GetConfig<MapAreaConfig>().GetConfigElementByID(param);
                if (mapItem != null)
                {
                    name = mapItem.Name;
                }
                // The area name from param goes into the description's format slot, or an empty
                // string when param matches no area.
                Desc = string.Format(item.Desc, name);
                // For example, logicID 12 becomes -12.
                LogicID = logicID * -1;
            }
            else if (nType == 1)
            {
                // Desc is left unset for gift boxes.
                Name = szName;
                LogicID = logicID * -1;
            }
            else
            {
                Name = item.Name;
                Desc = item.Desc;
                // The logicID argument is not used for ordinary items.
                LogicID = TypeID;
            }
            
            Price = item.Price;
            Tpye = (EType)item.Type;
        }
    }

    public string Icon { get; private set; }
    public string Name { get; private set; }
    public string Desc { get; private set; }
    public int Price { get; private set; }
    public EType Tpye { get; private set; }
}
