/*
 * Stores the finger index and position, then reports a long press through the C# event and an
 * OnLongPress message, always returning true.
 */
using UnityEngine;


#region ToolBox Component

[AddComponentMenu( "FingerGestures/Toolbox/LongPress" )]
public class TBLongPress : TBComponent
{
	public event EventHandler<TBLongPress> OnLongPress;
	
	public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
	{
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;
		if( OnLongPress != null )
			OnLongPress( this );
		Send( message );
		
		return true;
	}
	
	public Message message = new Message( "OnLongPress" );
}

#endregion
