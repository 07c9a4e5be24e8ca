namespace CYTETEC.BagUpdate
{
    /// <summary>
    /// How house number addition is added to address
    /// </summary>
    public enum ExtensieKoppelwijze
    {
        /// <summary>
        /// No link in address
        /// </summary>
        Geen,
        /// <summary>
        /// Add house numberaddition to housenumber as in 10 A
        /// </summary>
        HouseNumberAddition,
        /// <summary>
        /// Add housenumberaddition as houseletter to housnumber as in 10A
        /// </summary>
        HouseLetter,
        /// <summary>
        /// Debugging test combination (not possible to choose from menu!
        /// </summary>
        Complete
    }
}
