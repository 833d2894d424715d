using UnityEngine;

public class SetUserName : MonoBehaviour
{	
	/// <summary>
	/// Empty hooks; enabling this component has no effect.
	/// </summary>
	public SetUserName() {}
	
	private	void	OnEnable()
	{
	}
}
