using UnityEngine;

public class SetUserName : MonoBehaviour
{	
	/// <summary>
	/// Empty hook; enabling this component has no effect.
	/// </summary>
	private	void	OnEnable()
	{
	}
}
