/*
 * Each time the object is enabled, resizes every UISprite on this same object, not on its
 * children, to its pixel-perfect size.
 */
using UnityEngine;


public class MakePixelPerfect : MonoBehaviour
{
    void OnEnable()
    {
        UISprite[] spriteList = GetComponents<UISprite>();
        if (spriteList != null)
        {
            foreach (UISprite item in spriteList)
            {
                item.MakePixelPerfect();
            }
        }
    }
}
