/*
 * Switches between the free-spin and normal background sprites, but only when a free-spin sprite
 * is assigned.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    [SerializeField] protected UISprite freeSpinBackground;
    [SerializeField] protected UISprite simpleBackground;

    public void SetFreeSpinMode(bool freeSpin)
    {
    	if (freeSpinBackground != null)
		{
	    	freeSpinBackground.enabled = freeSpin;
	        simpleBackground.enabled = !freeSpin;
		}
    }
}
