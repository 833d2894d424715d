/*
 * Ends the game when anything other than the base cube of the stack touches the floor, or when the
 * base lands tilted more than 45 degrees.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    #region Callbacks
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!CubesController.SINGLETON.IsAtBase(collision.gameObject.GetComponent<Cube>()) ||
            Vector2.Angle(transform.up, collision.transform.up) > 45.0f)
        {
            EMSceneServer.SINGLETON.GoToScene("GameOver", false);
        }
    }
    #endregion
}
