/*
 * Moves a card into a frozen state: it plays a freeze animation, records the grid column and row,
 * reparents the card higher in the hierarchy and renames it. Unfreeze plays the reverse animation
 * and restores the saved parent.
 */
using UnityEngine;

public class AnglerWild : Card
{
	[SerializeField] protected Animation animationCompanent;
	[SerializeField] protected string freezeAnimationName;
	[SerializeField] protected string unfreezeAnimationName;

    bool isFreezed;

	public int freezedCol;
	public int freezedRow;

	Transform parent;

	public void Freeze(int col, int row)
	{
		if (!isFreezed)
		{
			animationCompanent.Play(freezeAnimationName);
			freezedCol = col;
			freezedRow = row;

			isFreezed = true;

			parent = CachedTransform.parent;
			// The saved parent is what Unfreeze puts back. Repeated Freeze calls do nothing, so
			// the first column and row are kept.
			CachedTransform.parent = parent.parent.parent;

            gameObject.name = "freeze";
		}
	}

	public void Unfreeze()
	{
		if (isFreezed)
		{
			isFreezed = false;

			animationCompanent.Play(unfreezeAnimationName);
            
			CachedTransform.parent = parent;
		}
	}
}
