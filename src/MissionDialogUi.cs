/*
 * Holds the portrait, name text, message text and root group of one dialog panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDialogUi : MonoBehaviour
{
    public Image _pic;
    public Text _textName;
    public Text _textMessage;
    public GameObject _group;
}
