/*
 * Hands out pooled cards, picked from the serialized list by symbol key or at random, and exposes
 * itself through the static Instance set in Awake. Start draws 256 random cards and then frees all
 * of them, so the pool already holds instances before play.
 */
using System;
using UnityEngine;

public class CardsFactory : MonoBehaviour
{
	[SerializeField] protected CardPrefabInformation[] cards;

	#region Public Properties

	public static CardsFactory Instance { get; private set; }

	#endregion

	#region Protected Methods

	protected void Awake()
	{
		pool = new Pool<Card>(512);
        
		Instance = this;
	}

	protected void Start()
	{
		GenerateCards(256);
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Gets the super wild.
	/// </summary>
	/// <returns>The super wild.</returns>
	/// <param name="card">Card.</param>
    public AnglerWild GetSuperWild(Card card)
	{
	    // The wild symbol's key is looked up and the result is cast, so the card prefab for that
	    // key must be an AnglerWild or the cast throws.
	    return (AnglerWild)GetCardByKey((int)GameLogic.GameSym.symWild);
	}

    public Card GetCardByKey(int key)
	{
		// The first entry with a matching key wins, and a key with no match throws instead of
		// returning null.
		foreach (var card in cards)
			if (card.key == key)
			{
				var prefab = card.card;

				return pool.GetObject(prefab);
			}

		throw new Exception("Couldn't find card with key " + key);
	}

	public Card GetRandomCard()
	{
		var card = MathUtility.SelectRandomValue(cards);

		return pool.GetObject(card.card);
	}

	#endregion

	#region Pools

	private Pool<Card> pool;

	#endregion

	#region Private Methods
	private void GenerateCards(int pregeneratedCardsAmount)
	{
		var cardsBuffer = new Card[pregeneratedCardsAmount];

		for (var i = 0; i < pregeneratedCardsAmount; i++)
		{
			var card = GetRandomCard();

			cardsBuffer[i] = card;
		}

		// Every draw finishes before any Free, so no draw in the first loop can be handed a card
		// freed earlier in this method.
		for (var i = 0; i < pregeneratedCardsAmount; i++)
		{
			cardsBuffer[i].Free();
		}
	}
	#endregion
}
