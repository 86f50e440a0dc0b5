/// <summary>
/// Lists four measuring units, and pairs an Item with its current stack count.
/// </summary>
public enum IngredientUnit
{
    Spoon,
    Cup,
    Bowl,
    Piece
}

public struct InventoryItem
{
    public Item m_Item;
    public uint m_StackCurrent;
};
