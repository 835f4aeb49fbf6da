/*
 * Unity component base; subclasses override the empty Listener to react to tagged events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csEventListener : MonoBehaviour
{


	
	public delegate void ActionListener();
	
	/// <summary>
	/// Overrides must allow _info to be null, its default.
	/// </summary>
	public virtual void Listener(String _tag, Dictionary<string, string> _info = null)
	{


	}
}
