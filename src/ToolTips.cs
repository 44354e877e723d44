/*
 * While the pointer is over this element, the HUD's tooltip panel is shown with text from
 * UpdateToolText for this id; when the pointer leaves, the panel is hidden and the text cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolTips : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id;
    public HUDManager Hud;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Hud.ToolTipPanel.SetActive(true);
        Hud.ToolTipText.text = Hud.UpdateToolText(id);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Hud.ToolTipPanel.SetActive(false);
        Hud.ToolTipText.text = "";
    }
    // Start is called before the first frame update
    void Start()
    {
        // Hud keeps its inspector value unless a parent holds a HUDManager.
        if(GetComponentInParent<HUDManager>())
        {
            Hud = GetComponentInParent<HUDManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
