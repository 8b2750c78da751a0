/*
 * Holds an array of sprites filled in from outside the code, and nothing else.
 */
using UnityEngine;

public class SpriteLink : MonoBehaviour
{
    public Sprite[] _spritese;
}
