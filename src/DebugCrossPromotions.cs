using UnityEngine;

/// <summary>
/// Static wrapper around Unity's Debug; every member is a no-op unless enabled is true, so calls
/// can stay in shipped code.
/// </summary>
public static class DebugCrossPromotions{

	private static bool _enabled = false;

	public static bool enabled
	{
		get{ return _enabled; }
		set{ _enabled = value; }
	}

	public static TextMesh textMesh;

	/// <summary>
	/// Breaks the in the editor.
	/// </summary>
	public static void Break()
	{
		if(enabled)
			Debug.Break();
	}

	/// <summary>
	/// Logs the message to the console
	/// </summary>
	/// <param name="message">Message.</param>
	public static void Log(object message)
	{
		if(enabled)
		{
			// The on-screen text is looked up by the object name "DebugText" only while no live
			// TextMesh is cached. A destroyed TextMesh also counts as missing, so the lookup runs
			// again after a scene change.
			if(!textMesh)
			{
				if(GameObject.Find("DebugText"))
				{
					textMesh = GameObject.Find("DebugText").GetComponent<TextMesh>();
				}

				// Whatever text the object held is wiped when it is first bound, so only messages
				// logged through here appear on screen.
				if(textMesh)
				{
					textMesh.text = string.Empty;
				}
			}

			// Without a DebugText object the message still reaches the console below.
			if(textMesh)
				textMesh.text += "\n" + message;

			Debug.Log(message);
		}
	}

	/// <summary>
	/// Clears the on-screen debug text
	/// </summary>
	public static void Clear()
	{
		if(enabled)
		{
			if(!textMesh)
			{
				if(GameObject.Find("DebugText"))
				{
					textMesh = GameObject.Find("DebugText").GetComponent<TextMesh>();
				}
			}

			if(textMesh)
			{
				textMesh.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Logs the message to the console
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	public static void Log(object message, Object context)
	{
		if(enabled)
			Debug.Log(message, context);
	}
	
	/// <summary>
	/// Logs the message to the console
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogWarning(object message)
	{
		if(enabled)
			Debug.LogWarning(message);
	}
	
	/// <summary>
	/// Logs the message to the console
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	public static void LogWarning(object message, Object context)
	{
		if(enabled)
			Debug.LogWarning(message, context);
	}
	
	/// <summary>
	/// Logs the message to the console
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogError(object message)
	{
		if(enabled)
			Debug.LogError(message);
	}
	
	/// <summary>
	/// Logs the message to the console
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	public static void LogError(object message, Object context)
	{
		if(enabled)
			Debug.LogError(message, context);
	}

	/// <summary>
	/// Draws a line in the editor of a particular color
	/// </summary>
	/// <param name="start">Start point.</param>
	/// <param name="end">End point.</param>
	/// <param name="color">The color the line will be.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="depthTest">If set to <c>true</c> depth test.</param>
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0, bool depthTest = true)
	{
		if(enabled)
			Debug.DrawLine(start, end, color, duration, depthTest);
	}

	/// <summary>
	/// Draws a ray in the editor in a particular color
	/// </summary>
	/// <param name="start">Start point.</param>
	/// <param name="direction">Direction of the ray.</param>
	/// <param name="color">The color the ray will be.</param>
	/// <param name="duration">Duration.</param>
	public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration = 0)
	{
		if(enabled)
			Debug.DrawRay(start, direction, color, duration);
	}

	/// <summary>
	/// Draws the arrow.
	/// </summary>
	/// <param name="point">Point.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="color">The color the arrow will be.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="lenght">The lenght of the arrow.</param>
	public static void DrawArrow(Vector3 point, Vector3 direction, Color color, float duration = 0, float lenght = 0.2f)
	{	
		if(enabled)
		{
			Debug.DrawRay(point, direction * lenght, color, duration); //line
			
			// The side axis is the direction turned 90 degrees around world up. For a vertical
			// direction this equals the direction itself, and both head strokes then lie along the
			// shaft.
			Vector3 down = Quaternion.AngleAxis(90, Vector3.up) * direction; //perpendicular vector
			// Head strokes are the direction turned 135 and 225 degrees, i.e. swept back
			// symmetrically from the tip. They are a fifth of the shaft; with a unit direction and
			// lenght 0.2 the shaft is 0.2 and each stroke 0.04. Direction is not normalized, so
			// its magnitude scales both.
			Vector3 arrowDirection = Quaternion.AngleAxis(135, down) * direction; //direction of the arrow	
			
			Debug.DrawRay(point + direction * lenght, arrowDirection * lenght * 0.2f, color, duration);
			
			arrowDirection = Quaternion.AngleAxis(225, down) * direction;
			
			Debug.DrawRay(point + direction * lenght, arrowDirection * lenght * 0.2f, color, duration);
		}	
	}

	/// <summary>
	/// Draws the cross in the editor in a particular color
	/// </summary>
	/// <param name="point">Point.</param>
	/// <param name="color">The color the cross will be.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="lenght">The lenght the cross will be.</param>
	public static void DrawCross(Vector3 point, Color color, float duration = 0, float lenght = 0.2f)
	{
		if(enabled)
		{
			// Two diagonals in the XY plane through point, each spanning 2*lenght on both axes.
			// For lenght 0.2 the first runs from (-0.2, 0.2) to (0.2, -0.2) relative to point.
			Debug.DrawRay(point + Vector3.left*lenght + Vector3.up*lenght, Vector3.right*lenght*2 + Vector3.down*lenght*2, color, duration);
			Debug.DrawRay(point + Vector3.left*lenght + Vector3.down*lenght, Vector3.right*lenght*2 + Vector3.up*lenght*2, color, duration);
		}
	}

}
