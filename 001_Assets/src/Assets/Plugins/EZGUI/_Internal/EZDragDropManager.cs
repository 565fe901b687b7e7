using UnityEngine;


/**
* Event types that can be sent to EZDragDropDelegate.
*/
public enum EZDragDropEvent
{
	/// <summary>
	/// Values are implicit from 0; add new events at the end to keep existing numbers.
	/// </summary>
	Begin,
	Update,
	DragEnter,
	DragExit,
	Cancelled,
	CancelDone,
	Dropped,
}


public delegate void		EZDragDropDelegate( EZDragDropParams parms);	// callback
