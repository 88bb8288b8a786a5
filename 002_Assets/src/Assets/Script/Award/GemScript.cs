/*
 * Copies a gem's five text fields into the labels and its sprite name into the icon, overwriting
 * all six widgets on each call.
 */
using UnityEngine;

public class GemScript : MonoBehaviour
{
    public UILabel title;
    public UILabel type;
    public UILabel usableProperty;
    public UILabel jiniangLimit;
    public UILabel propertyAddition;
    public UISprite sprite_Icon;

    public void setgemInfo(StructData.Gem gem)
    {
        title.text = gem.title;
        type.text = gem.type;
        usableProperty.text = gem.usableProperty;
        jiniangLimit.text = gem.jiniangLimit;
        propertyAddition.text = gem.propertyAddition;
        
        sprite_Icon.spriteName = gem.sprite_Icon;
    }
}
