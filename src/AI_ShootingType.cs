/// <summary> A computer shooter: when the fight starts it draws the item it holds and aims. </summary>
public class AI_ShootingType : New_BaseCharacter
{
    public override void activateFight()
    {
        base.activateFight();
        New_HandheldItem handheld_item = GetComponentInChildren<New_HandheldItem>();
        if (handheld_item != null)
        {
            handheld_item.beginAiming();
        }
    }
}
