public partial class Bow
{
    /// <summary>
    /// The bow's kind (Bow.bowType), written as Rocket writes RocketType. Nothing sets or reads it
    /// yet, so it has no values.
    /// </summary>
    enum BowType
    {
    }
}
