/*
 * Holds one panel per kind of search field, hides them all on Awake, and registers itself as the
 * PlayerSearchManager's provider while enabled. GetPlayerSearchCriteria maps a field to its panel.
 * Text fields, position, quality and player value each have their own panel. Every other field
 * falls through to the numerical panel after its range is set for that field.
 */
using privivan.gameLobbyLib;
using UnityEngine;

public class PlayerSearchCriteriaProvider : MonoBehaviour
{
    public PlayerSearchTextCriteria PlayerSearchTextCriteria;
    public PlayerSearchNumericalCriteria PlayerSearchNumericalCriteria;
    public PlayerSearchPositionCriteria PlayerSearchPositionCriteria;
    public PlayerSearchQualityCriteria PlayerSearchQualityCriteria;
    public PlayerSearchValueCriteria PlayerSearchValueCriteria;

	void Awake()
    {
        DisableAllCriteria();
	}
	
	private void OnEnable()
    {
        // Registration follows the enable state, so the manager holds null while this object is
        // disabled.
        AutoSingleton<PlayerSearchManager>.Instance.CriteriaProvider = this;
    }

    private void OnDisable()
    {
        AutoSingleton<PlayerSearchManager>.Instance.CriteriaProvider = null;
    }

    /// <summary>
    /// Null checks allow any panel to be left unassigned here. However, GetPlayerSearchCriteria
    /// returns references as they are, and its default branch calls into the numerical panel, so
    /// that panel must be set.
    /// </summary>
    private void DisableAllCriteria()
    {
        if(PlayerSearchTextCriteria != null)
        {
            PlayerSearchTextCriteria.gameObject.SetActive(false);
        }

        if(PlayerSearchNumericalCriteria != null)
        {
            PlayerSearchNumericalCriteria.gameObject.SetActive(false);
        }

        if(PlayerSearchPositionCriteria != null)
        {
            PlayerSearchPositionCriteria.gameObject.SetActive(false);
        }

        if(PlayerSearchQualityCriteria != null)
        {
            PlayerSearchQualityCriteria.gameObject.SetActive(false);
        }

        if(PlayerSearchValueCriteria != null)
        {
            PlayerSearchValueCriteria.gameObject.SetActive(false);
        }
    }

    public PlayerSearchCriteria GetPlayerSearchCriteria(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        switch (field)
        {
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.FIRSTNAME:
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.STATIC_INFO_FORMATION:
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.STATIC_INFO_MOTTO:
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.STATIC_INFO_STADIUM:
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.CLUB_NAME:
            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.NATIONALITY:
                return PlayerSearchTextCriteria;

            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.POSITION:
                return PlayerSearchPositionCriteria;

            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.QUALITY:
                return PlayerSearchQualityCriteria;

            case PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.PLAYERVALUE:
                return PlayerSearchValueCriteria;

            // SetRange runs before returning so the min and max inputs clamp to this field's
            // bounds, for example 0–100 for AGE.
            default:
                PlayerSearchNumericalCriteria.SetRange(field);
                return PlayerSearchNumericalCriteria;
        }
    }
}
