/*
 * Turns an item template id into its localized name, falling back to the plain number when the
 * lookup returns null.
 */
using SmartLocalization;

namespace EatMe.FishBowl
{
    public static class ItemNameHelper
    {
        public const string ITEM_NAME_FORMAT = "ItemName_{0}";
        public static string ToItemNameStr(this int itemTemplateId)
        {
            // For example, id 7 looks up key "ItemName_7" and returns "7" if no text is found.
            return LanguageManager.Instance.GetTextValue(string.Format(ITEM_NAME_FORMAT, itemTemplateId)) ?? itemTemplateId.ToString();
        }
    }
}
