/*
 * Exposes a public serialized Sprite array and has no behaviour of its own.
 */
using UnityEngine;

public class TerritoryImage : MonoBehaviour
{
    public Sprite[] I;
   
}
