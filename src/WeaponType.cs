/// <summary>
/// The weapon kinds, in the order of the weapon ids 1 to 6 (Pistol to MachineGun); each GunData
/// row names one.
/// </summary>
public enum WeaponType
{
    Pistol,
    Rifle,
    Shotgun,
    Submachine,
    Sniper,
    Machinegun
}
