/*
 * Switches the friends panel between the friends list and the search results. Setting Mode
 * activates only the modeVisibility entry whose index equals the enum value and sets the title,
 * and enabling the menu resets it to Friends. The search button is interactable only while the
 * text is not empty. OnBack clears the text and either returns from the results to Friends or,
 * when already on Friends, switches off the tagged social toggle.
 */
using UnityEngine;

using UnityEngine.UI;

public class FriendsMenu : MonoBehaviour {

    public enum Modes
    {
        Friends,
        SearchResults
    }

    public UIText title;

    public Renrivan.UITextInputField searchText;
    
    public GameObject[] modeVisibility;
    public Button searchButton;

    Modes mode = Modes.Friends;

	public void Start()
	{
		searchText.onValueChange.AddListener(OnSearchTextChange);
    }

    public Modes Mode
    {
        get
        {
            return mode;
        }

        set
        {
            mode = value;
            // Index 0 matches Friends and index 1 matches SearchResults; any further entries stay
            // hidden.
            for (int m = 0; m < modeVisibility.Length; m++)
                modeVisibility[m].SetActive(m == (int)mode);

            if ( mode == Modes.Friends )
                title.text = Language.Get("TITLE_FRIENDS");
            else
                title.text = Language.Get("TITLE_SEARCH_RESULTS");
        }
    }

	private void OnEnable()
	{
        Mode = Modes.Friends;

	}

	public void OnSearch()
    {
        Mode = Modes.SearchResults;
				AutoSingleton<FriendSearch>.Instance.FindFriends(searchText.text);
    }

	private void OnSearchTextChange(string text)
	{
        searchButton.interactable = !string.IsNullOrEmpty(text);
	}

	public void OnBack()
    {
        searchText.text = string.Empty;
        

        if (Mode == Modes.Friends)
        {
            var socialButton = GameObject.FindGameObjectWithTag("SocialButton");
					if (socialButton != null)
					{
						var toggle = socialButton.GetComponent<Toggle>();
						toggle.isOn = false;
						// The listeners are invoked explicitly with false, so they also run when
						// isOn was already false and the setter raised no event.
						toggle.onValueChanged.Invoke(false);
					}
        }
        else
            Mode = Modes.Friends;
    }

	public void OnDisable()
	{
		// Here isOn is only cleared, without invoking the toggle's listeners.
		var socialButton = GameObject.FindGameObjectWithTag("SocialButton");
		if (socialButton != null)
		{
			var toggle = socialButton.GetComponent<Toggle>();
			toggle.isOn = false;
		}
	}
}
