/*
 * Holds four blood sprites for the blood overlay and has no behaviour of its own; GameWorld fills
 * the fields when it builds the HUD.
 */
using UnityEngine;

public class BloodScreen : MonoBehaviour
{
    public Sprite blood1;
    public Sprite blood2;
    public Sprite blood3;
    public Sprite blood4;
}
