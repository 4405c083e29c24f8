/// <summary> A weapon that throws its projectiles, with no muzzle flash. </summary>
public class New_Throwable : New_Weapon
{
}
