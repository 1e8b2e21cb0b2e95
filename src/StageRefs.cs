using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The references of one stage window on Home.
/// </summary>
public class StageRefs : MonoBehaviour
{
    public HorizontalScrollSnap snap;
    public Transform dotsParent;
    public Button playButton;
    public GameObject lockedArea;
    public Text difficutlyText;
    public Transform effect;
}
