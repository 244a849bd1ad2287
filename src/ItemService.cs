using System;
using System.Collections.Generic;

/// <summary>
/// Items (ITEM master rows, the magic of each tier in MAGIC) and the player's items (USER_ITEM, by
/// item id). A normal item costs its UsePoint at each use; an item with TimesCheck can be used
/// LimitTimes times a day (deluxe); the others are free (super deluxe).
/// </summary>
public static class ItemService
{
    public static Item GetItemById(int id)
    {
        return CRUDFactory.GetCRUDByModel<Item>().FindById(id);
    }

    /// <summary>
    /// The player's item of the type and tier, with today's uses, or null when not owned.
    /// </summary>
    public static UserItem GetUserItem(ItemType type, SubItemType subType)
    {
        foreach (UserItem userItem in CRUDFactory.GetCRUDByType<UserItemCrud>().GetAll())
        {
            Item item = GetItemById(userItem.Id);
            if (item != null && item.Type == type && item.SubType == subType)
            {
                // A new day gives back the day's uses.
                if (item.TimesCheck && DateTimeOffset.FromUnixTimeMilliseconds(userItem.LastUseTime).LocalDateTime.Date != DateTime.Today)
                {
                    userItem.RemainUseTimes = item.LimitTimes;
                }
                return userItem;
            }
        }
        return null;
    }

    public static bool HasAnyItem()
    {
        return CRUDFactory.GetCRUDByType<UserItemCrud>().Count() > 0;
    }

    public static bool HasAnyItem(ItemType type, SubItemType subType)
    {
        return GetUserItem(type, subType) != null;
    }

    public static bool HasAnyItemByType(ItemType type)
    {
        return HasAnyItem(type, SubItemType.NORMAL) || HasAnyItem(type, SubItemType.DELUXE) || HasAnyItem(type, SubItemType.SUPER_DELUXE);
    }

    /// <summary>
    /// An item is exchanged once: sold out when the player owns it.
    /// </summary>
    public static bool IsItemSoldOut(int id)
    {
        return CRUDFactory.GetCRUDByType<UserItemCrud>().FindById(id) != null;
    }

    /// <summary>
    /// Exchanges the item for its BuyPoint.
    /// </summary>
    public static void BuyItem(int itemId)
    {
        UserInfoService.UpdatePoint(-GetItemById(itemId).BuyPoint);
        AddItem(itemId);
    }

    /// <summary>
    /// Gives the player the item (a serial code's or an exchanged one) with a full day of uses;
    /// an item already owned stays as it is.
    /// </summary>
    public static void AddItem(int itemId)
    {
        if (!IsItemSoldOut(itemId))
        {
            UserItem userItem = new UserItem();
            userItem.Id = itemId;
            userItem.RemainUseTimes = GetItemById(itemId).LimitTimes;
            CRUDFactory.GetCRUDByType<UserItemCrud>().Insert(userItem);
        }
    }

    /// <summary>
    /// Spends one of today's uses of the item.
    /// </summary>
    public static void UseDeluxeItem(ItemType type, SubItemType subType)
    {
        UserItem userItem = GetUserItem(type, subType);
        userItem.RemainUseTimes--;
        userItem.LastUseTime = Parser.JavaTimestampFromDateTime(DateTime.Now);
        CRUDFactory.GetCRUDByType<UserItemCrud>().Update(userItem);
    }

    /// <summary>
    /// A random magic of the card's tier, or null when there is none.
    /// </summary>
    public static Magic RandomMagic(SubItemType type)
    {
        List<Magic> list = CRUDFactory.GetCRUDByModel<Magic>().GetAll().FindAll(m => m.SubType == type);
        return list.Count == 0 ? null : list[UnityEngine.Random.Range(0, list.Count)];
    }
}
