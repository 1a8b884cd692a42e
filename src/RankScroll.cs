/*
 * Receives end-of-drag events through Unity's IEndDragHandler and takes no action on them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RankScroll : MonoBehaviour,IEndDragHandler {

    public void OnEndDrag(PointerEventData eventData)
    { 
    }
}
