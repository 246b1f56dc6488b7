/*
 * A chat-emoji entry in an enum-driven collection. Refresh shows the value's upper-cased name and
 * its sprite from "Emoji/<value>", and styles the entry as selected when it equals the
 * collection's selected value. A click forwards the value to the collection.
 */
using privivan.gameLobbyLib;

public class MatchEmoji : EnumPrefabCollectionItem
{
    public override void Refresh()
    {
        var resource = (BattleSyncNotice.MESSAGE_CHAT)Value;
        SelectableStyler selectableStyler = GetComponent<SelectableStyler>();
        selectableStyler.SetDisplayName(Value.ToString().ToUpper());
        selectableStyler.SetIcon(GetValueSprite(resource));
        // Object.Equals compares boxed enum values by value, not by reference.
        selectableStyler.Toggle(OwnerCollection.StyleProvider, System.Object.Equals(OwnerCollection.SelectedValue, Value));
    }

    public void OnClick()
    {
        OwnerCollection.Select(Value);
    }

    public static string GetValueString(BattleSyncNotice.MESSAGE_CHAT type)
    {
        return Language.GetEnum(type);
    }

    public static UnityEngine.Sprite GetValueSprite(BattleSyncNotice.MESSAGE_CHAT type)
    {
        return ManualSingleton<ResourceSprites>.Instance.GetSprite("Emoji/" + type, true);
    }
}
