/*
 * Base class for clickable dress items. It forwards the OnClick and OnPress messages NGUI sends to
 * the two delegate fields, and routes Selected and Depth through virtual hooks that subclasses
 * override. Init runs once from Start.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Start, and therefore Init, run in the editor as well.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Game/UI/Dress Item - (Base)")]
public class UIDressItem : MonoBehaviour
{
    public delegate void OnDressItemClicked(UIDressItem pItem);
	
	public delegate void OnDressItemPressed(UIDressItem pItem, bool pIsDown);
	

	public OnDressItemClicked onDressItemClicked;
	
	public OnDressItemPressed onDressItemPressed;
	

	private void Start()
	{
		Init();
	}
	
	private void OnClick()
	{
		if (onDressItemClicked != null)
		{
			onDressItemClicked(this);
		}
	}
	
	private void OnPress(bool isDown)
	{
		if (onDressItemPressed != null)
		{
			onDressItemPressed(this, isDown);
		}
		else
		{
			// With no press handler, an item that also has no click handler shows its own press
			// through Selected. An item that has only a click handler keeps its look unchanged.
			if (onDressItemClicked == null)
			{
				Selected = isDown;
			}
		}
	}
	
	public bool Selected
	{
		get
		{
			return IsSelected();
		}
		
		set
		{
			Select(value);
		}
	}
	
	public int Depth
	{
		get
		{
			return GetDepth();
		}
		set
		{
			SetDepth(value);
		}
	}
	
	protected virtual bool IsSelected () { return false; }
	
	protected virtual void Select (bool pSelected) {}

	protected virtual int GetDepth () { return 0; }
	
	protected virtual void SetDepth (int pDepth) {}
	
	protected virtual void Init () {}
}
