/*
 * Badge cell built from stacked images. A BadgeDefinition supplies the sprites for three layers
 * and a mask, plus the emblem's anchor and scale. The Show overloads take the definition from a
 * team or a challenge; teams also get a decal and colours. ApplyShape records the applied
 * definition. While a BadgeDefinition is assigned, edits to that definition rerun OnValidate and
 * repaint the badge, and OnDestroy removes that subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using Tacticsoft;

public class TeamBadge : TableViewCell
{
    public Image Layer1;
    public Image Layer2;
    public Image Layer3;
    public Image Mask;
    public Image Emblem;

    public BadgeDefinition BadgeDefinition;

    /// <summary>
    /// Half of the emblem's side in normalized anchor units, so the emblem spans 0.278 of the badge
    /// each way before emblemScale is applied.
    /// </summary>
    const float emblemHalfSize = 0.139f;

    public void Show(UserTeam team)
    {
        if (team == null)
            return;

        ApplyShape(BadgeDefinitions.GetDef(team.badgeShapeID));
        ApplyDecal(BadgeDefinitions.GetDecal(team.badgeDecalID));
        RefreshColors(team);
    }

    public void Show(MonthlyChallenge challenge)
    {
        if (challenge == null)
            return;

        ApplyShape(BadgeDefinitions.GetDef(challenge.imageLink));
    }

    public void Show(PracticeChallenge challenge)
    {
        if (challenge == null)
            return;

        ApplyShape(BadgeDefinitions.GetDef(challenge.imageLink));
    }

    /// <summary>
    /// Only Layer2 and Layer3 are tinted; Layer1 and the emblem keep their colours.
    /// </summary>
    public void RefreshColors(UserTeam team)
    {
        Layer2.color = team.secondColour.ToUnityColor();
        Layer3.color = team.mainColour.ToUnityColor();
    }

    /// <summary>
    /// Array order differs from layer order: cols[0] goes to Layer1, cols[1] to Layer3 (main),
    /// cols[2] to Layer2 (secondary) and cols[3] to the emblem. cols needs at least three entries,
    /// or four when Emblem is set.
    /// </summary>
    public void SetColors(Color[] cols)
    {
        Layer1.color = cols[0];
        Layer2.color = cols[2];
        Layer3.color = cols[1];
        if (Emblem != null)
            Emblem.color = cols[3];
    }

    public Image GetMainLayer()
    {
        return Layer3;
    }

    public Image GetSecondaryLayer()
    {
        return Layer2;
    }


    /// <summary>
    /// Unity calls this in the editor when inspector values change; ApplyShape also attaches it to
    /// the definition's onChanged event.
    /// </summary>
    public void OnValidate()
    {
        if (BadgeDefinition != null)
        {
            ApplyShape(BadgeDefinition);
        }
    }

    /// <summary>
    /// Shows only Layer1, with the add sprite. The other layers and the emblem are hidden, and Mask
    /// is left as it was.
    /// </summary>
    public void ShowAddTeam()
    {
        if (Layer1)
        {
            Layer1.gameObject.SetActive(true);

            Layer1.sprite = ResourceSprites.Instance.GetSprite("TeamBadges/teambadge_add@2x");
        }
        if (Layer2)
        {
            Layer2.gameObject.SetActive(false);
        }
        if (Layer3)
        {
            Layer3.gameObject.SetActive(false);
        }
        if (Emblem)
        {
            Emblem.gameObject.SetActive(false);
        }
    }

    public void ApplyShape(int index)
    {
        ApplyShape(BadgeDefinitions.GetDef(index));
    }

    public void ApplyDecal(string id)
    {
        int index = 0;
        // An id that fails to parse falls back to decal 0.
        int.TryParse(id, out index);
        ApplyDecal(BadgeDefinitions.GetDecal(index));
    }

    public void ApplyDecal(int index)
    {
        var emblem = BadgeDefinitions.GetDecal(index);
        ApplyDecal(emblem);
    }

    public void ApplyDecal(Sprite emblem)
    {
        // A null sprite hides the emblem.
        if (Emblem != null)
        {
            Emblem.gameObject.SetActive(emblem != null);
            Emblem.sprite = emblem;
        }
    }


    BadgeDefinition appliedBadge;

    public void ApplyShape(BadgeDefinition def)
    {
        if (def == null)
            return;

        if (Emblem)
        {
            // Centres the emblem's anchor box on emblemAnchor. An anchor of (0.5, 0.5) gives
            // anchorMin (0.361, 0.361) and anchorMax (0.639, 0.639).
            var trans = Emblem.transform as RectTransform;
            var pos = def.emblemAnchor;

            pos.x -= emblemHalfSize;
            pos.y -= emblemHalfSize;
            trans.anchorMin = pos;

            pos = def.emblemAnchor;
            pos.x += emblemHalfSize;
            pos.y += emblemHalfSize;
            trans.anchorMax = pos;
            trans.localScale = Vector3.one * def.emblemScale;
        }

        if (Layer1)
        {
            Layer1.gameObject.SetActive(def != null);
        }
        if (Layer2)
        {
            Layer2.gameObject.SetActive(def != null);
        }
        if (Layer3)
        {
            Layer3.gameObject.SetActive(def != null);
        }
        if (Mask)
        {
            Mask.gameObject.SetActive(def != null);
        }
        // Each layer is shown only when its sprite exists; Mask reuses the layer1 sprite.
        if (def != null)
        {
            if (Layer1)
            {
                Layer1.sprite = def.layer1;
                Layer1.gameObject.SetActive(def.layer1 != null);
            }
            if (Layer2)
            {
                Layer2.sprite = def.layer2;
                Layer2.gameObject.SetActive(def.layer2 != null);
            }
            if (Layer3)
            {
                Layer3.sprite = def.layer3;
                Layer3.gameObject.SetActive(def.layer3 != null);
            }
            if (Mask)
            {
                Mask.sprite = def.layer1;
                Mask.gameObject.SetActive(def.layer1 != null);
            }
        }

        // Apply validation
        if (appliedBadge != def)
        {
            // On a change of definition, the old definition loses its OnValidate handler so it
            // stops repainting this badge.
            if (appliedBadge != null)
            {
                appliedBadge.onChanged -= OnValidate;
            }

            // The new definition is subscribed only while the BadgeDefinition field is assigned.
            if (BadgeDefinition != null && def != null)
            {
                def.onChanged += OnValidate;
            }

            appliedBadge = def;
        }
    }

    void OnDestroy()
    {
        // Removes the handler so the definition stops calling into a destroyed badge.
        if (appliedBadge != null)
        {
            appliedBadge.onChanged -= OnValidate;
        }
        appliedBadge = null;
    }
}
