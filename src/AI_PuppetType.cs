using System;
using UnityEngine;

/// <summary> The computer's puppet in the puppet masters mode; alive, it reports every other character that hits it. </summary>
public class AI_PuppetType : New_BaseCharacter
{
    protected const string FASHION_ITEMS_OBJECT_NAME = "FashionItems";
    public event Action<New_BaseCharacter> onCollision;
    public string fashion_item_name;

    protected override void Awake()
    {
        base.Awake();
        input_disabled = true;
    }

    /// <summary> Wears the fashion item of that name; "None" wears none. </summary>
    public void changeFashionItem(string item_name)
    {
        fashion_item_name = item_name;
        GameObject fashion_items = GameManager.findGameObjectInChildrenAndSelf(gameObject, FASHION_ITEMS_OBJECT_NAME, true);
        if (fashion_items == null)
        {
            return;
        }
        foreach (Transform item in fashion_items.transform)
        {
            item.gameObject.SetActive(item.name == item_name);
        }
    }

    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
        New_BaseCharacter other = collision.gameObject.GetComponentInParent<New_BaseCharacter>();
        if (!is_dead && other != null && other != this && onCollision != null)
        {
            onCollision(other);
        }
    }
}
