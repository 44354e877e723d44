/*
 * Holds a list of sprites for a button to use.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

public class ButtonImage : MonoBehaviour
{
    public Sprite[] Sprites;
}
