/*
 * Defines a component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class CubeDestroyer : MonoBehaviour
{
    #region Initialization
    private void Start()
    { 
    
    }
    #endregion

    #region Updates
    private void Update()
    {
    
    }
    #endregion
}
