using UnityEngine;

public class SetPlayerScore : MonoBehaviour
{	
	/// <summary>
	/// Empty hooks; enabling this component has no effect.
	/// </summary>
	public SetPlayerScore() {}
	
	private	void	OnEnable()
	{
	}
}
