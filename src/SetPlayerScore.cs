using UnityEngine;

public class SetPlayerScore : MonoBehaviour
{	
	/// <summary>
	/// Empty hook; enabling this component has no effect.
	/// </summary>
	private	void	OnEnable()
	{
	}
}
