public partial class CrossBow
{
    /// <summary>
    /// The crossbow's kind (CrossBow.crossBowType), written as Rocket writes RocketType. Nothing
    /// sets or reads it yet, so it has no values.
    /// </summary>
    enum CrossBowType
    {
    }
}
