/*
 * Runs an item collection window where items are bought with gold once enough fragments are held,
 * and one owned item is selected. Owned count, selection, fragments ("medals") and coins are kept
 * in PlayerPrefs. Start reads them, hands the selected item's stats to FirebaseDataManager and
 * sets the ball texture. Item i sits at child totalChilds-1-i of items_Parent, and Init fills
 * those children on the first OpenOrClose(true). Button clicks go to SelectItem, which either
 * reselects an owned item or buys the next one and shows the unlock popup; UnlockNewItem then
 * closes the popup and reveals the following item.
 */
using System;

using System.Collections;

using SmartLocalization;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;
 
 public class Collections_Controller : MonoBehaviour {

    /// <summary>
    /// Popup shown after a purchase: obj is its root, item_Image receives the bought item's sprite,
    /// and stats holds three texts filled with the same scaling as the list rows.
    /// </summary>
    [Serializable]
    public class UnlockWindowRefs
    {
        public GameObject obj;
        public Image item_Image;
        public Text[] stats;
      
    }
     /// <summary>
     /// Cost and raw stats for one item, where the index in items_data is the item number. Stats
     /// are shown as stats[0]×10 with "s", stats[1]+5, and stats[2]×20 with "%", so stats {3, 2, 4}
     /// display as 30s, 7 and 80%.
     /// </summary>
     [Serializable]
     public class ItemInfo
     {
         public int req_fragments;
         public int req_gold;
         public int[] stats = new int[3];
     }

     public ItemInfo[] items_data;
     public UnlockWindowRefs unlockRefs;
     public Transform items_Parent;
     public AnimationClip inClip;
     public BotBar_Controller botbar_Controller;
     public Material ballMat;
     public Texture[] ballTextures;
     /// <summary>
     /// Set only in Init; until then it is 0, which makes UnlockNewItem do nothing.
     /// </summary>
     private int totalChilds;
     private int selectedItem;
     /// <summary>
     /// Items 0..unlockedItems-1 are owned and item unlockedItems is the next to buy; the default
     /// of 1 means item 0 is always owned.
     /// </summary>
     private int unlockedItems;
     private int currentFragments;
     private int currentCoins;
     public Sprite button_selected;
     public Sprite button_select;
     public Sprite button_space;
     /// <summary>
     /// Lets Init run once, since a second run would add another click listener to every button.
     /// </summary>
     private bool inited;
     private void Start() {

         currentFragments = PlayerPrefs.GetInt("medals");
         unlockedItems = PlayerPrefs.GetInt("unlockedItems", 1);
         selectedItem = PlayerPrefs.GetInt("selectedItem");
         // FirebaseDataManager gets the selected item's stats here and again on every SelectItem
         // change.
         FirebaseDataManager.instance.stats = items_data[selectedItem].stats;
         checkForAlert();
         ApplyTexture();

     }
     private void Init() {
         inited = true;

         totalChilds = items_Parent.childCount;

         if(!PlayerPrefs.HasKey("unlockedItems"))
         {
             PlayerPrefs.SetInt("unlockedItems", 1);
              unlockedItems = 1;
         }

       
         selectedItem = PlayerPrefs.GetInt("selectedItem");
         currentFragments = PlayerPrefs.GetInt("medals");

         // Only owned items plus the next one are activated and filled; with 10 children and 3
         // owned, items 0–3 go to children 9–6.
         int maxChild = totalChilds;
         int maxChilds;
         if (unlockedItems + 1 > maxChild)
         {
             maxChilds = maxChild;
         }
         else
             maxChilds = unlockedItems + 1;

         for (int i = 0; i < maxChilds; i++)
         {
             int inverseNumber = maxChild - 1 - i;

             // Names count up from the topmost shown child, as RenameItems does; with 10 children and
             // 3 unlocked, child 9 becomes "Item (4)".
             items_Parent.GetChild(inverseNumber).gameObject.name = "Item (" +(inverseNumber-(maxChild - maxChilds) + 1) + ")";
             items_Parent.GetChild(inverseNumber).gameObject.SetActive(true);
             // Child 2 holds three stat rows, each with its value Text at child 1; child 3 is the
             // button, whose child 0 icon goes with the fragment count, child 1 icon with the gold
             // price, and child 2 is its label.
             items_Parent.GetChild(inverseNumber).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text = (items_data[i].stats[0] * 10).ToString() + "s";
             items_Parent.GetChild(inverseNumber).GetChild(2).GetChild(1).GetChild(1).GetComponent<Text>().text = (items_data[i].stats[1] + 5).ToString();
             items_Parent.GetChild(inverseNumber).GetChild(2).GetChild(2).GetChild(1).GetComponent<Text>().text = (items_data[i].stats[2] * 20).ToString() + "%";

             // Copied per pass so each listener keeps its own item number; a lambda capturing i
             // would see the value i has when the loop ends.
             int localInt = i;
             items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().onClick.AddListener(() => SelectItem(localInt));

             // True only for item unlockedItems, the next one to buy.
             if (inverseNumber == maxChild - unlockedItems-1)
             {
                 // With too few fragments the button shows "   have/need" and stays disabled;
                 // otherwise it shows the gold price and can be clicked.
                 if (currentFragments < items_data[i].req_fragments)
                 {
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(0).GetComponent<Image>().enabled = true;
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "   " + currentFragments + "/" + items_data[i].req_fragments;
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().interactable = false;
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().image.sprite = button_space;
                 }
                 else
                 {
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(1).GetComponent<Image>().enabled = true;
                     // The label is moved up 5 units beside the icon; SelectItem's Selected state
                     // puts it back at zero.
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(2).localPosition = new Vector3(0, 5, 0);
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "   " + items_data[i].req_gold.ToString();
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().interactable = true;
                     items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().image.sprite = button_select;
                     Debug.Log("Enabled");
                 }
             }
             else if ( i == selectedItem)
             {
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "Selected";
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().interactable = false;
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().image.sprite = button_selected;
             }
             else
             {
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(2).localPosition = new Vector3(0, 5, 0);
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "Select";
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().interactable = true;
                 items_Parent.GetChild(inverseNumber).GetChild(3).GetComponent<Button>().image.sprite = button_select;
             }
             
         }
     }

     /// <summary>
     /// Owned items move the Selected look from the previous selection to this one and save it; the
     /// next item is bought if the stored coins cover req_gold.
     /// </summary>
     private void SelectItem(int itemNumber)
     {
         if (itemNumber < unlockedItems)
         {
             // Resets the previous selection's button to a localized Select label before the new
             // one is marked.
             items_Parent.GetChild(getInverseChildIndex(selectedItem)).GetChild(3).GetChild(2).localPosition = new Vector3(0, 5, 0);
             items_Parent.GetChild(getInverseChildIndex(selectedItem)).GetChild(3).GetChild(2).GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("TXT_Select");
             items_Parent.GetChild(getInverseChildIndex(selectedItem)).GetChild(3).GetComponent<Button>().interactable = true;
             items_Parent.GetChild(getInverseChildIndex(selectedItem)).GetChild(3).GetComponent<Button>().image.sprite = button_select;

             items_Parent.GetChild(getInverseChildIndex(itemNumber)).GetChild(3).GetChild(2).localPosition = Vector3.zero;
             items_Parent.GetChild(getInverseChildIndex(itemNumber)).GetChild(3).GetChild(2).GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("TXT_Selected");
             items_Parent.GetChild(getInverseChildIndex(itemNumber)).GetChild(3).GetComponent<Button>().interactable = false;
             items_Parent.GetChild(getInverseChildIndex(itemNumber)).GetChild(3).GetComponent<Button>().image.sprite = button_selected;

             selectedItem = itemNumber;
             PlayerPrefs.SetInt("selectedItem", itemNumber);
             FirebaseDataManager.instance.stats = items_data[itemNumber].stats;
             // Comes after selectedItem is assigned, because ApplyTexture reads it.
             ApplyTexture();
         }
         else
         {
             currentCoins = PlayerPrefs.GetInt("coins");
             // Only gold is checked here; the button is clickable only once the fragment
             // requirement is met.
             if (currentCoins >= items_data[itemNumber].req_gold)
             {
                 items_Parent.GetChild(getInverseChildIndex(itemNumber)).GetChild(3).GetChild(1).GetComponent<Image>().enabled = false;
                 Debug.Log("Disabled");
                 unlockedItems++;
                 PlayerPrefs.SetInt("unlockedItems", unlockedItems);

                 // Fragments are spent as well as gold, and both new totals are saved at once.
                 currentFragments -= items_data[itemNumber].req_fragments;
                 PlayerPrefs.SetInt("medals", currentFragments);

                 currentCoins -= items_data[itemNumber].req_gold;
                 PlayerPrefs.SetInt("coins", currentCoins);

                 // unlockedItems was raised above, so itemNumber now counts as owned and this call
                 // selects it.
                 SelectItem(itemNumber);

                 unlockRefs.obj.SetActive(true);
                 // unlockedItems-1 is the item just bought, so the popup copies its sprite from
                 // the image under child 0 and its three stats.
                 unlockRefs.item_Image.sprite = items_Parent.GetChild(getInverseChildIndex(unlockedItems - 1)).GetChild(0).GetChild(0).GetComponent<Image>().sprite;
                 unlockRefs.stats[0].text = (items_data[unlockedItems - 1].stats[0] * 10).ToString() + "s";
                 unlockRefs.stats[1].text = (items_data[unlockedItems - 1].stats[1] + 5).ToString();
                 unlockRefs.stats[2].text = (items_data[unlockedItems - 1].stats[2] * 20).ToString() + "%";
                 
             }
             else
             {
                 Debug.Log("OpenShop");
             }
         }
     }

     /// <summary>
     /// Maps an item number to its child index; with 10 children item 0 is child 9 and item 9 is
     /// child 0.
     /// </summary>
     private int getInverseChildIndex(int normalIndex)
     {
         return totalChilds - 1 - normalIndex;
     }

     public void OpenOrClose(bool open) {
         if (open)
         {
             if (!inited)
             {
                 Init();
             }

             GetComponent<Animation>().Play("WindowInCanvas");
            
             // While an item is left to buy, its button is refreshed, since fragments may have
             // changed while the window was closed.
             if (unlockedItems < totalChilds)
             {
                 UpdateLastItem();
             }
         }
         else
             GetComponent<Animation>().Play("WindowOutCanvas");
     }

     /// <summary>
     /// Rebuilds the next item's button from freshly read medals, also switching off the other icon
     /// because the button may change state; 3 medals against req_fragments 5 shows "   3/5" and
     /// disables it.
     /// </summary>
     void UpdateLastItem()
     {
         int childNumber = totalChilds - unlockedItems-1;
        
         currentFragments = PlayerPrefs.GetInt("medals");
         if (currentFragments < items_data[unlockedItems].req_fragments)
         {
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).localPosition = Vector3.zero;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(0).GetComponent<Image>().enabled = true;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(1).GetComponent<Image>().enabled = false;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "   " + currentFragments + "/" + items_data[unlockedItems].req_fragments;
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().interactable = false;
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().image.sprite = button_space;
         }
         else
         {
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).localPosition = new Vector3(0, 5, 0);
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(1).GetComponent<Image>().enabled = true;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(0).GetComponent<Image>().enabled = false;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "   " + items_data[unlockedItems].req_gold.ToString();
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().interactable = true;
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().image.sprite = button_select;
         }
     }

     /// <summary>
     /// Does nothing once every child is owned.
     /// </summary>
     public void UnlockNewItem() {
         if (unlockedItems < totalChilds)
         {
             StartCoroutine(UnlockItemAfterAnim());
         }
     }
     /// <summary>
     /// Plays the popup out, waits 0.8 s, then reveals the new next item, fills its stats, adds its
     /// click listener and sets its button state.
     /// </summary>
     IEnumerator UnlockItemAfterAnim()
     {
         unlockRefs.obj.GetComponent<Animation>().Play("UnlockedItemOut");
         // The WindowInCanvas clip is taken off the window for the wait and restored from inClip
         // afterwards, so playing it by name in between finds no clip.
         GetComponent<Animation>().RemoveClip("WindowInCanvas");
         yield return new WaitForSeconds(0.8f);
         unlockRefs.obj.SetActive(false);
         // unlockedItems was already raised by the purchase, so this child holds the new next
         // item.
         int childNumber = totalChilds - 1 - unlockedItems;
         RenameItems();
         GetComponent<Animation>().AddClip(inClip, "WindowInCanvas");
         items_Parent.GetChild(childNumber).gameObject.SetActive(true);
         items_Parent.GetChild(childNumber).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text = (items_data[unlockedItems].stats[0] * 10).ToString() + "s";
         items_Parent.GetChild(childNumber).GetChild(2).GetChild(1).GetChild(1).GetComponent<Text>().text = (items_data[unlockedItems].stats[1] + 5).ToString();
         items_Parent.GetChild(childNumber).GetChild(2).GetChild(2).GetChild(1).GetComponent<Text>().text = (items_data[unlockedItems].stats[2] * 20).ToString() + "%";

         int localint = unlockedItems;
         items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().onClick.AddListener(() => SelectItem(localint));
         items_Parent.GetChild(childNumber).GetComponent<Animation>().Play();
        
         // Uses the cached currentFragments, which the purchase already reduced.
         if (currentFragments < items_data[unlockedItems].req_fragments)
         {
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).localPosition = Vector3.zero;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(0).GetComponent<Image>().enabled = true;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(1).GetComponent<Image>().enabled = false;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "   " + currentFragments + "/" + items_data[unlockedItems].req_fragments;
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().interactable = false;
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().image.sprite = button_space;
         }
         else
         {
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).localPosition = new Vector3(0, 5, 0);
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(0).GetComponent<Image>().enabled = false;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(1).GetComponent<Image>().enabled = true;
             items_Parent.GetChild(childNumber).GetChild(3).GetChild(2).GetComponent<Text>().text = "   " + items_data[unlockedItems].req_gold.ToString();
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().interactable = true;
             items_Parent.GetChild(childNumber).GetChild(3).GetComponent<Button>().image.sprite = button_select;
             Debug.Log("Enabled");
         }
     }

     /// <summary>
     /// selectedItem must be a valid index into ballTextures as well as items_data.
     /// </summary>
     void ApplyTexture()
     {
         ballMat.mainTexture = ballTextures[selectedItem];
     }

     /// <summary>
     /// Numbers the shown children from 1 upward; with 10 children and 3 owned, endChild is 6, so
     /// child 6 becomes "Item (1)" and child 9 "Item (4)".
     /// </summary>
     void RenameItems()
     {
         int endChild = totalChilds - unlockedItems - 1;
         if (endChild < 0)
             endChild = 0;
         for (int i = endChild; i < totalChilds; i++)
         {
             items_Parent.GetChild(i).gameObject.name = "Item (" + (i - endChild + 1) + ")";
         }
     }

     public void checkForAlert()
     {
         // Enables bot bar notification 2 when a next item exists and its fragment requirement is
         // met; the length test keeps the index inside items_data once every item is owned.
         if (unlockedItems < items_data.Length && currentFragments >= items_data[unlockedItems].req_fragments)
             botbar_Controller.EnableNotification(true, 2);
     }
 }
