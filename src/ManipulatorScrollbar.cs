using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

///<summary>
///This class is a scrollbar that springs back to the center when released.
///</summary>
public class ManipulatorScrollbar : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{

	///<summary>
	///Flag to check if the scroll is pressed or not.
	///</summary>
	public bool pressed;
	///<summary>
	///Current value of the scroll.
	///</summary>
	public float value = 0.5f;

	void Awake(){
		GetComponent<Scrollbar>().value = 0.5f;
		value = 0.5f;
		pressed = false;
	}

	void Update(){
		// value follows the scrollbar only while held; release puts it back to 0.5.
		if(pressed)
			value = GetComponent<Scrollbar>().value;
	}

	public void OnPointerDown (PointerEventData eventData){
		pressed = true;
	}

	public void OnPointerUp (PointerEventData eventData){
		pressed = false;
		// Springs back to the middle of the scrollbar's 0 to 1 range on release.
		GetComponent<Scrollbar>().value = 0.5f;
		value = 0.5f;
	}
}
