namespace CYTETEC.BagUpdate
{
    /// <summary>
    /// Enumeration of possible bagUpdate Actions
    /// </summary>
    public enum Actie
    {
        /// <summary>
        /// Total Update
        /// </summary>
        Totaal,
        /// <summary>
        /// Adressen uit xml lezen
        /// </summary>
        AdressenOphalenUitXml,
        /// <summary>
        /// Complete bagIds bijwerken
        /// </summary>
        UpdateBagIdsComplete,
        /// <summary>
        /// BagIds bijwerken met de house letter
        /// </summary>
        UpdateBagIdsHouseLetter,
        /// <summary>
        /// BagIds bijwerken met de house number addition
        /// </summary>
        UpdateBagIdsHouseNumberAddition,
        /// <summary>
        /// Values follow declaration order, with Totaal at zero, so this last member is five.
        /// Inserting or reordering members shifts the numbers of the members after it.
        /// </summary>
        UpdateBagIdsInXml
    }
}
