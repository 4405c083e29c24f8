/// <summary> A computer shooter: its weapon rolls for jams and draws at the computer's speed. </summary>
public class AI_ShootingType : New_BaseCharacter
{
}
