/*
 * Has no behaviour of its own: its public fields hold the prize room HUD's buttons, markers and
 * text labels, assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize room's HUD.
/// </summary>
public class PrizeScreenHUDScript : MonoBehaviour
{
    public GameObject _GoBackButton;
    public GameObject _BuyCatButton;
    public GameObject _CharacterClaimedButtons;
    public GameObject _BuyAgainButton;
    public GameObject _PlayAgainButton;
    public GameObject _new;
    public GameObject _GiftCash;
    public Text _PrizeName;
    public Text _PrizeCategory;
}
