/// <summary> The player's puppet in the puppet masters mode; it waits for the fight like the computer's. </summary>
public class Player_PuppetType : New_BaseCharacter
{
    protected override void Awake()
    {
        base.Awake();
        input_disabled = true;
    }
}
