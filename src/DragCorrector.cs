using UnityEngine;

 

public class DragCorrector : MonoBehaviour {

	public int dragTH;

	public int baseTH = 6; //This is your base drag threshold at a given resolution

	public int basePPI = 210; //Find the base dots per inch at the given resolution



	void Start ()

	{

		//Find the current ppi an correct the treshold

		dragTH = baseTH * (int) Screen.dpi / basePPI;



		UnityEngine.EventSystems.EventSystem em 				= GetComponent<UnityEngine.EventSystems.EventSystem>();



		if(em)

		{

			em.pixelDragThreshold 	= dragTH;

		}

	}

}
