/*
 * Restores the saved player name into the sibling InputField at start, and keeps the Photon
 * nickname and the PlayerPrefs entry in step with names the player submits.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]

public class PlayerNameInputField : MonoBehaviour
{
   const string PlayerNamePrefKey = "PlayerName";
    
    private void Start()
    {
        string defaultName = string.Empty;
        InputField inputField = GetComponent<InputField>();

        if(inputField != null)
        {
            if (PlayerPrefs.HasKey(PlayerNamePrefKey))
            {
                defaultName = PlayerPrefs.GetString(PlayerNamePrefKey);
                inputField.text = defaultName;
            }
        }
        // With no saved key, the nickname is set to the empty string.
        PhotonNetwork.NickName = defaultName;
    }
    

    public void setPlayerName(string input)
    {
        // Empty input is logged and ignored, so the previous nickname and saved value stay.
        if(string.IsNullOrEmpty(input))
        {
            Debug.LogError("player's name cant be null or empty");
            return;
        }
        PhotonNetwork.NickName = input;
        PlayerPrefs.SetString(PlayerNamePrefKey, input);
    }


    void Update()
    {
        
    }
}
