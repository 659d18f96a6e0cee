/*
 * Renders one user's or team's row on a PvP ranking board with tk2d sprites and text meshes.
 * Initialize binds a view model, maps the user's building color to one of four color types, caches
 * the child name meshes and sets their team name, then applies head sprite, name colors and rank.
 * Sprite names combine the color type with an ordinal rank string, so SetRank and SetColorType
 * each refresh the visuals that depend on them. OnDisable clears the user reference.
 */
using President.Binders;
using President.Models;
using President.ViewModels;
using System.Collections.Generic;
using UnityEngine;

public class PvPRankTab : MonoBehaviour {
    [SerializeField]
    private tk2dSprite m_colorHead;

    [SerializeField]
    private tk2dSprite m_colorRank;

    [SerializeField]
    private GameObject m_crown;

    [SerializeField]
    private tk2dTextMesh peopleNumber;

    private ColorType m_color;
    private int m_rank;

    public tk2dTextMesh PeopleNumber { get { return peopleNumber; } }
    public ColorType color { get { return m_color; } }
    public int rank { get { return m_rank; } }
    public UserModel user { get; private set; }
    /// <summary>
    /// Reads user.rank, so it only works between Initialize and OnDisable, which sets user to null.
    /// </summary>
    public bool shouldMove { get { return !(rank == user.rank); } }

    [SerializeField]
    private float m_height = 50.5f;
    public float height { get { return m_height; } }

    /// <summary>
    /// Filled in Initialize so UpdateNameTextColor can recolor the names without searching the
    /// children again.
    /// </summary>
    List<TextMeshHelper> m_nameMeshs = new List<TextMeshHelper>();

    public void Initialize(UserModel userModel, bool isPlayer, bool isTeam) {
        GetComponent<BindingContext>().SetViewModel(new PvPRankViewModel(userModel, isPlayer, isTeam));

        user = userModel;
        // Must run before UpdateHeadSprite and UpdateNameTextColor below, since both read m_color.
        SetColorTypeFromColor(userModel.buildingColor.color);
        foreach (var nameMesh in GetComponentsInChildren<TextMeshHelper>()) {
            m_nameMeshs.Add(nameMesh);
            nameMesh.SetText(TeamModel.GetTeamName(userModel), string.Empty);
        }

        UpdateHeadSprite();
        UpdateNameTextColor();
        SetRank(TeamModel.GetRank(user));
    }

    /// <summary>
    /// Outline color for each type, as RGB channels over 255; GREEN, for example, is (0, 77, 0).
    /// The white default is reached only by values outside the four enum members.
    /// </summary>
    public Color GetNameColor() {
        switch (m_color) {
            case ColorType.RED:
                return new Color(130f/255f, 0, 77f/255f, 1f);
            case ColorType.GREEN:
                return new Color(0, 77f/255f, 0, 1f);
            case ColorType.BLUE:
                return new Color(1f/255f, 58f/255f, 113f/255f, 1f);
            case ColorType.YELLOW:
                return new Color(113f/255f, 58f/255f, 0, 1f);
            default:
                return Color.white;
        }
    }

    public int depth { get; set; }

    /// <summary>
    /// Only the stored rank changes, not user.rank, so shouldMove compares this value against the
    /// user's own rank.
    /// </summary>
    public void SetRank(int rank) {
        m_rank = rank;

        GetComponent<BindingContext>().SetDirty();

        UpdateRankSprite();
    }

    public void SetColorType(ColorType colorType) {
        m_color = colorType;

        UpdateHeadSprite();
        UpdateRankSprite();
        UpdateNameTextColor();
    }

    public enum ColorType {
        BLUE,
        GREEN,
        RED,
        YELLOW
    }

    void OnDisable() {
        user = null;
    }

    /// <summary>
    /// Tests channels with exact float comparisons: (1,0,0) gives RED, (1,1,0) YELLOW, (0,1,0.5)
    /// GREEN since g exceeds b, and (0,0,1) BLUE.
    /// </summary>
    void SetColorTypeFromColor(Color color) {
        if (color.b == 0) {
            if (color.g == 0) {
                m_color = ColorType.RED;
            } else {
                m_color = ColorType.YELLOW;
            }
        } else {
            if (color.g > color.b) {
                m_color = ColorType.GREEN;
            } else {
                m_color = ColorType.BLUE;
            }
        }
    }

    /// <summary>
    /// Red at rank 2 yields "CB_UI_Text_Ranking_Red2nd_A_001".
    /// </summary>
    private string rankSpriteName {
        get {
            return string.Format(rankSpriteNameFormat, colorName, rankString);
        }
    }

    private string headSpriteName {
        get {
            return string.Format(headSpriteNameFormat, colorName);
        }
    }

    private string rankSpriteNameFormat {
        get {
            return "CB_UI_Text_Ranking_{0}{1}_A_001";
        }
    }

    private string headSpriteNameFormat {
        get {
            return "CB_UI_Board_RankingTab_{0}_A_001";
        }
    }

    /// <summary>
    /// Only 1, 2 and 3 get special suffixes; every other value, such as 0 or 12, gets "th"
    /// appended.
    /// </summary>
    private string rankString {
        get {
            if (m_rank == 1) {
                return "1st";
            } else if (m_rank == 2) {
                return "2nd";
            } else if (m_rank == 3) {
                return "3rd";
            } else {
                return m_rank + "th";
            }
        }
    }

    private string colorName {
        get {
            switch (m_color) {
                case ColorType.BLUE:
                    return "Blue";
                case ColorType.GREEN:
                    return "Green";
                case ColorType.RED:
                    return "Red";
                case ColorType.YELLOW:
                    return "Yellow";
                default:
                    return "Blue";
            }
        }
    }

    private void UpdateHeadSprite() {
        m_colorHead.SetSprite(headSpriteName);
    }

    private void UpdateRankSprite() {
        // The crown shows only at rank 1.
        m_crown.SetActive(rank == 1);
        m_colorRank.SetSprite(rankSpriteName);
    }

    private void UpdateNameTextColor() {
        var nameColor = GetNameColor();
        foreach (var nameMesh in m_nameMeshs) {
            nameMesh.outlineColor = nameColor;
            // Only the outline follows the color type; the mesh's current text color is passed
            // back unchanged.
            nameMesh.SetColor(nameMesh.textMesh.color);
        }

        // Takes the name color's hue but with alpha 0.
        peopleNumber.renderer.material.color = new Color(nameColor.r, nameColor.g, nameColor.b, 0);
    }
}
