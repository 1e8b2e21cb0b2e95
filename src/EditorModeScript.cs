/*
 * Empty component marked to run in edit mode; it has no behavior.
 */
using UnityEngine;

 

[ExecuteInEditMode]

public class EditorModeScript : MonoBehaviour
{
	 

}
