/*
 * Puts a given texture on this object's Image as a sprite covering the whole texture with a
 * centered pivot, and hides the Image when the texture is null or destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SetIconByItem : MonoBehaviour
{
    private Image _image;

    public virtual void Awake()
    {
        _image = (Image)GetComponent(typeof(Image));
    }

    public virtual void SetIcon(Texture2D icon)
    {
        if (!(_image))
        {
            _image = (Image)GetComponent(typeof(Image));
        }

        if (!(icon))
        {
            _image.enabled = false;
        }
        else
        {
            _image.enabled = true;
            // A new sprite is created on every call, even for the texture already shown.
            _image.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
        }
    }
    
    public virtual void Main()
    {
    }
}
