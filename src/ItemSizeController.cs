/*
 * Resizes a stage's ten level items by their distance from the scrollbar position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSizeController : MonoBehaviour {

    [SerializeField] Scrollbar sb;
    Transform[] childs = new Transform[10];
    public float heightValue = 35f;

    void Start () {
        for (int i = 0; i < 10; i++)
        {
            childs[i] = transform.GetChild(0).GetChild(i);
        }
	}
	
    public void UpdateSizes()
    {
        float val = sb.value;
        for (int i = 0; i < 10; i++)
        {
            // Item i peaks at value i*0.11. With val 0.33, item 3 gets the full heightValue and
            // item 0 gets 0.67 of it.
            float newSize = (1 - (Mathf.Abs(val - (i * 0.11f)))) * heightValue ;
            childs[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newSize);
        }
    }
}
