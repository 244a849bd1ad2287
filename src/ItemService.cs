// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class ItemService
{
    public static void BuyItem(int itemId)
    {
        throw new NotImplementedException();
    }

    public static Item GetItemById(int id)
    {
        throw new NotImplementedException();
    }

    public static UserItem GetUserItem(ItemType type, SubItemType subType)
    {
        throw new NotImplementedException();
    }

    public static bool HasAnyItem()
    {
        throw new NotImplementedException();
    }

    public static bool HasAnyItem(ItemType type, SubItemType subType)
    {
        throw new NotImplementedException();
    }

    public static bool HasAnyItemByType(ItemType type)
    {
        throw new NotImplementedException();
    }

    public static bool IsItemSoldOut(int id)
    {
        throw new NotImplementedException();
    }

    public static Magic RandomMagic(SubItemType type)
    {
        throw new NotImplementedException();
    }

    public static void UseDeluxeItem(ItemType type, SubItemType subType)
    {
        throw new NotImplementedException();
    }
}
