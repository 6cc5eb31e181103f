/*
 * Abstract view base that makes subclasses implement CreateView and DestroyView.
 */
using UnityEngine;

public abstract class ControllerView : GUIView
{
	public abstract void CreateView();
	public abstract void DestroyView();
	
	protected ControllerView ()
	{
	}
}
