/*
 * Toggles the combat log panel. Each time the panel opens, the log is rebuilt from the
 * notification manager's permanent log: ClearMessages destroys the old rows, then one ChatPrefab
 * row is made per entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CombatManager : MonoBehaviour
{
    public ScrollRect CombatBox;
    public GameObject CombatPanel;
    public List<string> CombatMessges;
    bool combatLogOpen;
    [SerializeField] private Transform CombatContainer;
    [SerializeField] private GameObject ChatPrefab;
    bool Disable;
    private void ListCombatMessages()
    {
        ClearMessages();
        foreach (var entry in Manager.Instance.notifications.permaLog)
        {
            // The text goes on the prefab's second child, so the prefab needs at least two
            // children.
            Transform messageObject = Instantiate(ChatPrefab, CombatContainer).transform.GetChild(1);

            messageObject.GetComponent<Text>().text = entry.Notification(entry.Oppressor, entry.Oppressed, entry.Action);


        }
    }
    public void onCombat()
    {
        // A second call closes the panel without rebuilding it.
        if (CombatPanel.gameObject.activeInHierarchy)
        {

            CombatPanel.gameObject.SetActive(false);
            return;
        }
        ClearMessages();
        ListCombatMessages();
        combatLogOpen = true;

        CombatPanel.gameObject.SetActive(combatLogOpen);

    }

    private void ClearMessages()
    {
        int count = CombatContainer.childCount;
        // Children are destroyed from the last one down. Destroy takes effect at the end of the
        // frame, so childCount stays the same during the loop.
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(CombatContainer.GetChild(i).gameObject);
        }
    }




    // Update is called once per frame
    void Update()
    {

    }
}
