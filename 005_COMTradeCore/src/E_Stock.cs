namespace COM.TradeCore.E_Stock
{
    /// <summary>
    /// The function buttons of the pick pages, named by their key letter and text.
    /// </summary>
    public enum E_FunctionButtonForButton
    {
        Q查,
        E撤,
        D资,
        R持,
        Y约
    }

    /// <summary>
    /// What a pick page's function button loads into its grid.
    /// </summary>
    public enum Enum_MenuButton
    {
        Enum_Query,
        Enum_RevokeAll,
        Enum_Position,
        Enum_Entrust
    }
}
