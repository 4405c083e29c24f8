using UnityEngine;

/// <summary> The player's puppet in the puppet masters mode: once the fight is on, a touch jerks its strings up. </summary>
public class Player_PuppetType : New_BaseCharacter
{
    protected const float STRING_PULL_FORCE = 500f;

    protected override void Awake()
    {
        base.Awake();
        input_disabled = true;
    }

    void Update()
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (!input_disabled && !is_dead && body != null && MobileInput.getTouchDown(0))
        {
            body.AddForce(Vector2.up * STRING_PULL_FORCE);
        }
    }
}
