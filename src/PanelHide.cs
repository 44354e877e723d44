/*
 * Fades a UI panel toward transparent while the pointer is over it, and back to its starting
 * colour when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelHide : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool Over;
    public Image panelImage;
    public Color Defaultcolor;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Over = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Over = false;
    }

    private void Start()
    {
        Defaultcolor = panelImage.color;
    }

    private void Update()
    {
        if (Over)
        {
            var color = panelImage.color;
            // Each frame closes 10% of the remaining gap, so alpha goes from 1 to 0.9, then 0.81.
            // The speed therefore depends on frame rate.
            panelImage.color = Color.Lerp(color,Color.clear,0.1f);
        }
        else
        {
            var color = panelImage.color;
            panelImage.color = Color.Lerp(color,Defaultcolor,0.1f);
        }
    }
}
